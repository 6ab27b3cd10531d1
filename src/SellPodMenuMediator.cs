/*
 * Shows a single sell button for the tower in a building area, priced by the base sell-cost helper
 * from the tower's type and level. Accepting the button sells the tower, and hiding destroys the
 * menu object before the base hide runs.
 */
using UnityEngine;


public class SellPodMenuMediator : BasePodMenuMediator
{
    [SerializeField] private PodButtonController saleButton;

    public override void Init(BuildingArea buildingArea) {
        base.Init(buildingArea);
        
        // Reads the tower type from the area, so Init needs a built tower; a null CurrTowerState
        // makes .Value throw here.
        saleButton.Init(buildingArea.CurrTowerState.Value.Key);
    }

    public override void Show() {
        saleButton.OnButtonAccepted += OnButtonAccepted;
        saleButton.OnButtonSelected += OnButtonClicked;
        UpdateButtonState(saleButton);
        base.Show();
    }

    public override void Hide() {
        Destroy(gameObject);

        base.Hide();
    }
    
    public void OnDisable() {
        saleButton.OnButtonAccepted -= OnButtonAccepted; 
        saleButton.OnButtonSelected -= OnButtonClicked; 
    }

    protected override void OnButtonAccepted(BasePodButtonController arg) {
        buildingArea.Sale();
    }

    /// <summary>
    /// Leaves the button untouched when the area holds no tower.
    /// </summary>
    protected override void UpdateButtonState(BasePodButtonController podButtonController, bool ignoreActiveState = false) {
        if (buildingArea.CurrTowerState == null) {
            return;
        }

        podButtonController.SetButtonState(
            BasePodButtonController.PodButtonStates.Normal,
            GetSellCost(buildingArea.CurrTowerState.Value.Key, buildingArea.CurrTowerState.Value.Value)
        );
    }
}
