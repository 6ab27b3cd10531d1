/*
 * Serves a built tower with an upgrade button and a sell button, both bound to the tower type held
 * by the building area. States refresh on Show and on every money change. The sell button always
 * shows the sell price, and the upgrade button shows either the next level's cost or its unlock
 * price. Selecting the upgrade button projects the next level's attack radius while the menu is
 * shown. Accepting upgrade starts a tower purchase at the next level index and hides the area's
 * menu, while accepting sell sells the tower. The two buttons are told apart by instance ID.
 */
using System.Linq;
using UnityEngine;

public class UpgradePodMenuMediator : BasePodMenuMediator
{
    [SerializeField] private PodButtonController upgradeButton;
    [SerializeField] private PodButtonController saleButton;
    
    /// <summary>
    /// Requires the area to hold a tower, because CurrTowerState.Value throws when the state is
    /// null.
    /// </summary>
    public override void Init(BuildingArea buildingArea) {
        base.Init(buildingArea);

        upgradeButton.Init(buildingArea.CurrTowerState.Value.Key);
        saleButton.Init(buildingArea.CurrTowerState.Value.Key);
    }

    /// <summary>
    /// Button states are set before any events are subscribed, and base.Show runs last.
    /// </summary>
    public override void Show() {        
        UpdateButtonState(upgradeButton);
        UpdateButtonState(saleButton);        
        Money.i.Changed += OnMoneyValueChanged;
        upgradeButton.OnButtonAccepted += OnButtonAccepted;
        upgradeButton.OnButtonSelected += OnButtonClicked;
        saleButton.OnButtonAccepted += OnButtonAccepted; 
        saleButton.OnButtonSelected += OnButtonClicked; 
        base.Show();
    }

    private void OnMoneyValueChanged(int arg1, int arg2) {
        UpdateButtonState(upgradeButton);
        UpdateButtonState(saleButton);
    }

    private void OnDisable() {
        Money.i.Changed -= OnMoneyValueChanged;
        upgradeButton.OnButtonAccepted -= OnButtonAccepted; 
        upgradeButton.OnButtonSelected -= OnButtonClicked; 
        saleButton.OnButtonAccepted -= OnButtonAccepted; 
        saleButton.OnButtonSelected -= OnButtonClicked; 
    }

    /// <summary>
    /// The sell button gets the base selection handling but no radius projection.
    /// </summary>
    protected override void OnButtonClicked(BasePodButtonController arg) {
        base.OnButtonClicked(arg);
        
        if(arg.GetInstanceID() == saleButton.GetInstanceID()) {
            return;
        }

        if (IsShow) {
            ShowAttackRadius(arg);
        }

    }

    protected override void OnButtonAccepted(BasePodButtonController arg) {
        if (arg.GetInstanceID() == saleButton.GetInstanceID()) {
			buildingArea.Sale();
        } else {            
            InBattlePurchase.TowerPurchase((arg as PodButtonController).TowerType, GetNextLevelIndex(), buildingArea);
            buildingArea.HideOpenedMediator();
        }
    }

    /// <summary>
    /// For a tower at level 1 out of three levels, the next level index is 2. The lock check then
    /// uses that level's row, and GetEnergyCost returns level 2's price minus level 1's. The sell
    /// button returns before the lock check, showing the sell price of the current level.
    /// </summary>
    protected override void UpdateButtonState(BasePodButtonController podButtonController, bool ignoreActiveState = false) {
        if (buildingArea.CurrTowerState == null) {
            return;
        }

        if (podButtonController.CurrentState == BasePodButtonController.PodButtonStates.Active && !ignoreActiveState) {
            return;
        }

        var isUpgradeButton = podButtonController.GetInstanceID() != saleButton.GetInstanceID();
        var nextTowerCost = StaticBaseInformation.GetTowerInfo(buildingArea.CurrTowerState.Value.Key)[GetNextLevelIndex()];

        if (!isUpgradeButton) {
            podButtonController.SetButtonState(
                BasePodButtonController.PodButtonStates.Normal,
                GetSellCost(buildingArea.CurrTowerState.Value.Key, buildingArea.CurrTowerState.Value.Value)
            );
            return;
        }

        var towerNumber = StaticBaseInformation.instance.towers.IndexOf(nextTowerCost);

        if (!OpenLockManeger.i.TestOnLockTowers(towerNumber)) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.NeedUnlock, nextTowerCost.DonatCost);
            return;
        }

        var energyCost = GetEnergyCost(buildingArea.CurrTowerState.Value.Key, GetNextLevelIndex());

        // Here a balance exactly equal to the cost counts as enough, so the button becomes Normal.
        if (energyCost > Money.i.Value) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.NeedEnergy, energyCost);
            return;
        }

        podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Normal, energyCost);
    }

    /// <summary>
    /// Clamps to the last index, so a tower at its highest level keeps reporting that level; for
    /// example, with 3 levels, level 2 gives 2 rather than 3.
    /// </summary>
    private byte GetNextLevelIndex() {
        var towerInfo = StaticBaseInformation.GetTowerInfo(buildingArea.CurrTowerState.Value.Key);

        return (byte) Mathf.Clamp(buildingArea.CurrTowerState.Value.Value + 1,
                                         0, towerInfo.Count() - 1) ;
    }
}
