/*
 * Shows the defence-system menu for the main tower, with one button each for drones, mines and
 * extra health. Each button's state comes from the system's upgrade level, whether the system is
 * active, and the player's energy, and it is recomputed on every money change. Accepting a button
 * tries to activate the system and sends missing energy or a blocked system to an in-battle
 * purchase, then hides the menu. Show subscribes the button and money events, and OnDisable
 * removes them while skipping destroyed buttons and a missing money instance.
 */
using System;
using UnityEngine;

public class TowerMenuMediator : BaseBuildingMenuMediator
{
    [SerializeField] private TowerPodButtonController dronButton;
    [SerializeField] private TowerPodButtonController mineButton;
    [SerializeField] private TowerPodButtonController addHpButton;    
    
    private MainTowerDefenceController mainTowerDefenceController;

    /// <summary>
    /// Only the tower's transform is passed on to the base initialisation.
    /// </summary>
    public void Init(MainTowerDefenceController mainTowerDefenceController) {             
        InternalInit(mainTowerDefenceController.transform);
    }

    /// <summary>
    /// Assigns each button its defence system on every enable, before Show needs DefendSystemType.
    /// </summary>
    private void OnEnable() { 
        dronButton.Init(DefenderObject.DefendSystem.drone);
        mineButton.Init(DefenderObject.DefendSystem.mines);
        addHpButton.Init(DefenderObject.DefendSystem.addHp);
    }

    public override void Show() {
        dronButton.OnButtonSelected += OnButtonClicked;
        dronButton.OnButtonAccepted += OnButtonAccepted;                
        mineButton.OnButtonSelected += OnButtonClicked;
        mineButton.OnButtonAccepted += OnButtonAccepted;                
        addHpButton.OnButtonSelected += OnButtonClicked;
        addHpButton.OnButtonAccepted += OnButtonAccepted;                
        Money.i.Changed += OnMoneyValueChanged;
		
        UpdateButtonState(dronButton, false);
        UpdateButtonState(mineButton, false);
        UpdateButtonState(addHpButton, false);

        base.Show();
    }
    
    private void OnMoneyValueChanged(int arg1, int arg2) {
        UpdateButtonState(dronButton, false);
        UpdateButtonState(mineButton, false);
        UpdateButtonState(addHpButton, false);
    }    
    
    private void OnDisable() {
        if (dronButton != null) {
            dronButton.OnButtonSelected -= OnButtonClicked;
            dronButton.OnButtonAccepted -= OnButtonAccepted;
			}
        if (mineButton != null) {
            mineButton.OnButtonSelected -= OnButtonClicked;
            mineButton.OnButtonAccepted -= OnButtonAccepted;
			}
        if (addHpButton != null) {
            addHpButton.OnButtonSelected -= OnButtonClicked;
            addHpButton.OnButtonAccepted -= OnButtonAccepted;
			}
        if (Money.i != null) { Money.i.Changed -= OnMoneyValueChanged; }
    }

    /// <summary>
    /// A missing upgrade state is read as level 0 for the price lookup and also marks the system as
    /// locked. The branches run in this order. An active system below level 2 shows the next
    /// level's donate price as NeedUnlock. An active system at level 2 or above is Disabled. An
    /// unlocked, inactive system is Normal or NeedEnergy depending on energy. A locked, inactive
    /// system is NeedUnlock at the level 0 donate price.
    /// </summary>
    protected override void UpdateButtonState(BasePodButtonController podButtonController, bool ignoreActiveState = false) {
        if (podButtonController.CurrentState == BasePodButtonController.PodButtonStates.Active && !ignoreActiveState) {
            return;
        }

        var ctrl = podButtonController as TowerPodButtonController;
        var upgradeState = (byte) 0;
        if (DefenderObject.GetUpgradeState(ctrl.DefendSystemType) != null) {
            upgradeState = ((byte) DefenderObject.GetUpgradeState(ctrl.DefendSystemType));            
        }
        var defenceUpgradeInfo = StaticBaseInformation.GetDefenceUpgradeInfo(ctrl.DefendSystemType, upgradeState);
        var isActiveDefaults = DefenderObject.GetActiveState(ctrl.DefendSystemType);        
        var isDefendSystemUnlocked = DefenderObject.GetUpgradeState(ctrl.DefendSystemType) != null;
        // A lifted comparison with a null upgrade state evaluates to false, so a locked system
        // never counts as upgradable.
        var isAllowUpdate = DefenderObject.GetUpgradeState(ctrl.DefendSystemType) < 2;
        // The comparison is strict, so with exactly enough energy the button shows NeedEnergy; for
        // example, a cost of 50 with a balance of 50.
        var enoughtMoney = defenceUpgradeInfo.EnergyCost < Money.i.Value;
        
        // For example, an active system at level 1 shows the donate price of upgrade level 2.
        if (isActiveDefaults && isAllowUpdate) {
            var args = StaticBaseInformation.GetDefenceUpgradeInfo(ctrl.DefendSystemType, (byte) (upgradeState + 1));
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.NeedUnlock, args.DonatCost);
            return;
        }
        
        if (isActiveDefaults && !isAllowUpdate) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Disabled);
            return;
        }
        
        if (isDefendSystemUnlocked && !isActiveDefaults && enoughtMoney) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.Normal, defenceUpgradeInfo.EnergyCost);
            return;
        }

        if (isDefendSystemUnlocked && !isActiveDefaults && !enoughtMoney) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.NeedEnergy, defenceUpgradeInfo.EnergyCost);
            return;
        }

        if (!isDefendSystemUnlocked && !isActiveDefaults) {
            podButtonController.SetButtonState(BasePodButtonController.PodButtonStates.NeedUnlock, defenceUpgradeInfo.DonatCost);
            return;
        }
    }

    /// <summary>
    /// success and error do nothing, and coldown only logs a warning. Every handled result ends by
    /// hiding the menu, while an unknown result throws before Hide is reached.
    /// </summary>
    protected override void OnButtonAccepted(BasePodButtonController arg) {
        var ctrl = arg as TowerPodButtonController;
        var result = DefenderObject.TryActivate(ctrl.DefendSystemType);

        switch (result) {
            case DefenderObject.DefendSystemActionResult.success:
                break;
            case DefenderObject.DefendSystemActionResult.noEnergy:
                InBattlePurchase.DefenceSystemActivate(ctrl.DefendSystemType);
                break;
            case DefenderObject.DefendSystemActionResult.blocked:
                
                InBattlePurchase.DefenceSystemUpgrade(ctrl.DefendSystemType);
                break;
            case DefenderObject.DefendSystemActionResult.coldown:                            
                Debug.LogWarning("defender coldown " + ctrl.DefendSystemType);                
                break;
            case DefenderObject.DefendSystemActionResult.error:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        Hide();
    }
}
