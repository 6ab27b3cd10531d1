/*
 * Offers one buy button per tower type for an empty building area and keeps each button's state in
 * line with the player's energy and donate balance. Show wires up every button's select and accept
 * events plus the money change event, then computes each state before the base show runs; any
 * later money change recomputes all five. Selecting a button projects that tower's attack radius.
 * Accepting a button asks the building area to build and falls back to an in-battle purchase when
 * energy or an unlock is missing. OnDisable removes the same handlers and tolerates destroyed
 * buttons or a missing money instance.
 */
using System;
using UnityEngine;

public class BuyPodMenuMediator : BasePodMenuMediator
{
    [SerializeField] private PodButtonController buyFireButton;
    [SerializeField] private PodButtonController buyLaserButton;
    [SerializeField] private PodButtonController buyOculusButton;
    [SerializeField] private PodButtonController buyEmiButton;
    [SerializeField] private PodButtonController buyEnegryGeneratorButton;

    /// <summary>
    /// Tower types are assigned on every enable, so each button already knows its tower before Show
    /// or UpdateButtonState reads TowerType.
    /// </summary>
    private void OnEnable() {
        buyFireButton.Init(TowerType.fire);
        buyLaserButton.Init(TowerType.lazer);
        buyOculusButton.Init(TowerType.oculus);
        buyEmiButton.Init(TowerType.emi);
        buyEnegryGeneratorButton.Init(TowerType.enegryGenerator);
    }

    /// <summary>
    /// States are computed after subscribing and before base.Show, so the menu appears with current
    /// prices.
    /// </summary>
    public override void Show() {
        buyFireButton.OnButtonSelected += OnButtonClicked;
        buyFireButton.OnButtonAccepted += OnButtonAccepted;
        buyLaserButton.OnButtonSelected += OnButtonClicked;
        buyLaserButton.OnButtonAccepted += OnButtonAccepted;
        buyOculusButton.OnButtonSelected += OnButtonClicked;
        buyOculusButton.OnButtonAccepted += OnButtonAccepted;
        buyEmiButton.OnButtonSelected += OnButtonClicked;
        buyEmiButton.OnButtonAccepted += OnButtonAccepted;
        buyEnegryGeneratorButton.OnButtonSelected += OnButtonClicked;
        buyEnegryGeneratorButton.OnButtonAccepted += OnButtonAccepted;
        Money.i.Changed += OnMoneyValueChanged;
		
        UpdateButtonState(buyFireButton, false);
        UpdateButtonState(buyLaserButton, false);
        UpdateButtonState(buyOculusButton, false);
        UpdateButtonState(buyEmiButton, false);
        UpdateButtonState(buyEnegryGeneratorButton, false);        
        base.Show();
    }

    /// <summary>
    /// Both arguments are ignored because every refresh re-reads Money.i.Value. Passing false keeps
    /// a selected, Active button as it is.
    /// </summary>
    private void OnMoneyValueChanged(int arg1, int arg2) {
        UpdateButtonState(buyFireButton, false);
        UpdateButtonState(buyLaserButton, false);
        UpdateButtonState(buyOculusButton, false);        
        UpdateButtonState(buyEmiButton, false);
        UpdateButtonState(buyEnegryGeneratorButton, false);        
    }

    /// <summary>
    /// Runs the base selection handling first, then projects the attack radius for the selected
    /// tower type.
    /// </summary>
    protected override void OnButtonClicked(BasePodButtonController arg) {

        base.OnButtonClicked(arg);
        ShowAttackRadius(arg);
        
    }

    public void OnDisable() {
        if (buyFireButton != null) {
            buyFireButton.OnButtonSelected -= OnButtonClicked;
            buyFireButton.OnButtonAccepted -= OnButtonAccepted;
	    }
        if (buyLaserButton != null) {
            buyLaserButton.OnButtonSelected -= OnButtonClicked;
            buyLaserButton.OnButtonAccepted -= OnButtonAccepted;    
	    }
        if (buyOculusButton != null) {
            buyOculusButton.OnButtonSelected -= OnButtonClicked;
            buyOculusButton.OnButtonAccepted -= OnButtonAccepted;
	    }
        if (buyEmiButton != null) {
            buyEmiButton.OnButtonSelected -= OnButtonClicked;
            buyEmiButton.OnButtonAccepted -= OnButtonAccepted;
	    }
        if (buyEnegryGeneratorButton != null) {
            buyEnegryGeneratorButton.OnButtonSelected -= OnButtonClicked;
            buyEnegryGeneratorButton.OnButtonAccepted -= OnButtonAccepted;
	    }            
        if (Money.i != null) { Money.i.Changed -= OnMoneyValueChanged; }
    }

    /// <summary>
    /// Both noEnergy and needUnlock hand off to the purchase flow with level index 0, the first
    /// level of a new tower. success and invalidOperation do nothing, and any other result throws.
    /// </summary>
    protected virtual void OnButtonAccepted(BasePodButtonController arg) {
        var ctrl = arg as PodButtonController;

        var result = buildingArea.Build(ctrl.TowerType);
        switch (result) {
            case BuildingArea.OperationResult.success:
                break;
			
            case BuildingArea.OperationResult.noEnergy:

                InBattlePurchase.TowerPurchase((arg as PodButtonController).TowerType, 0, buildingArea);
                break;
            case BuildingArea.OperationResult.needUnlock:
                
                InBattlePurchase.TowerPurchase((arg as PodButtonController).TowerType, 0, buildingArea);
				break;
            case BuildingArea.OperationResult.invalidOperation:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Uses the tower's level 0 row as the price source and finds its index in the global tower
    /// list for the lock check. The checks run in this order. An Active button is left alone unless
    /// ignoreActiveState is set. A locked tower becomes NeedUnlock at its donate price if the
    /// player can afford it, and Disabled otherwise. An unlocked tower the player cannot pay energy
    /// for becomes NeedEnergy or Disabled. Anything else becomes Normal.
    /// </summary>
    protected override void UpdateButtonState(BasePodButtonController podButtonController, bool ignoreActiveState = false) {
        var ctrl = podButtonController as PodButtonController;

        var towerCost = StaticBaseInformation.GetTowerInfo(ctrl.TowerType)[0];
        var towerNumber = StaticBaseInformation.instance.towers.IndexOf(towerCost);        

        if (podButtonController.CurrentState == BasePodButtonController.PodButtonStates.Active && !ignoreActiveState) {
            return;
        }

        if (!OpenLockManeger.TestLockTower(towerNumber)) {            
            if (towerCost.DonatCost > Profile.donateMoney){
                podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Disabled, 0);
            } 
            else {
                ctrl.SetButtonState(BasePodButtonController.PodButtonStates.NeedUnlock, towerCost.DonatCost);
            }

            return;
        }

        if (towerCost.EnergyCost > Money.i.Value) {
            // For example, an energy cost of 300 with a conversion factor of 100 gives 3 donate
            // units; the clamp keeps the result between 1 and 99999.
            var currTowerCost = Mathf.Clamp(Mathf.CeilToInt(towerCost.EnergyCost / Money.convertK), 1, 99999); //цена башни в условных единицах (которые соответствуют донату)

            // If the donate balance covers the converted price, the button becomes NeedEnergy, so
            // accepting it leads to the purchase flow. Otherwise it is Disabled, which hides the
            // label, so the price passed there is not shown.
            if (Profile.donateMoney < currTowerCost) {
                ctrl.SetButtonState(BasePodButtonController.PodButtonStates.Disabled, towerCost.EnergyCost);
            } else {
                ctrl.SetButtonState(BasePodButtonController.PodButtonStates.NeedEnergy, towerCost.EnergyCost);
            }
            return;
        }

        // Normal is set first, and the two checks below can still override it to Disabled.
        podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Normal, towerCost.EnergyCost);
        
        if (!OpenLockManeger.TestLockTower(towerNumber) && towerCost.DonatCost < Profile.donateMoney) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Disabled, 0);
            return;
        }

        // проверка цены башни на энергию и на HOOL (если и там и там цена не подходит - отклчаем кнопку)
        if (Money.i.Value < towerCost.cost)
        {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Disabled, 0);
            return;
        }
    }    
}
