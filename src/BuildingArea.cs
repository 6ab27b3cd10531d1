/*
 * Manages one build spot that holds at most one tower, identified by its tower type and level.
 * Build, Upgrade and Sale check their rules and the money, then assign CurrTowerState. That setter
 * replaces the spawned tower object and raises TowerStateChanged with the old and new state.
 * Tapping the spot's collider opens a buy, upgrade or sell menu depending on the current state,
 * and tapping elsewhere or tapping again closes it. The tap subscription lasts from OnEnable to
 * OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingArea : MonoBehaviour
{
    public enum OperationResult : byte
    {
        success,
        noEnergy,
        invalidOperation,
        needUnlock
    }

    /// <summary>
    /// Fraction of the current level's cost that Sale refunds: a level whose cost is 150 returns
    /// (int)(150 * 0.8) = 120.
    /// </summary>
    public const float SaleRate = 0.8f;

    public event Action<KeyValuePair<TowerType, byte>?, KeyValuePair<TowerType, byte>?> TowerStateChanged;

    public GameObject nowTowerStay { get; private set; }

    [SerializeField]
    private Collider cachedCollider;
    private KeyValuePair<TowerType, byte>? _currState;
    private BasePodMenuMediator openedMediator;

    public KeyValuePair<TowerType, byte>? CurrTowerState
    {
        get { return _currState; }
        // Assigning a state equal to the current one (both null, or the same type and level)
        // returns early, so no tower is rebuilt and no event fires.
        private set
        {
            if (_currState == null && value == null)
                return;
            if (_currState != null && value != null)
                if (_currState.Value.Key == value.Value.Key)
                    if (_currState.Value.Value == value.Value.Value)
                        return;

            var buf = _currState;
            _currState = value;
			// The new tower takes the rotation of the previous tower's AI_Tower child, so an
			// upgrade keeps its facing, while a fresh build starts at identity rotation.
			Quaternion rotation = Quaternion.identity;
            
            if (nowTowerStay != null)
			{
                rotation = nowTowerStay.GetComponentInChildren<AI_Tower>().transform.rotation;
            }
			// The old tower is removed at once rather than at frame end, so it never exists
			// alongside its replacement.
			DestroyImmediate(nowTowerStay);
            if (_currState != null)
            {
                var prefab = StaticBaseInformation.GetTowerInfo(_currState.Value.Key)[_currState.Value.Value].prefabTower;

                nowTowerStay = Instantiate(prefab, pointBuildTower.position, rotation) as GameObject;
            }
            if (TowerStateChanged != null)
                TowerStateChanged(buf, _currState);
        }
    }

    public Transform pointBuildTower;
    public Projector radiusComponent;

    public OperationResult Build(TowerType towerType, bool ignoreEnergy = false)
    {
        HideOpenedMediator();

        // The level 0 entry of the type is looked up in the global tower list to get the index
        // that the unlock check takes.
        var info = StaticBaseInformation.GetTowerInfo(towerType)[0];
        var correctIndex = StaticBaseInformation.instance.towers.IndexOf(info);

        // Checks run in this order: unlock, then occupied spot, then money. A locked tower
        // therefore reports needUnlock even on an occupied spot, and money is taken only after
        // every check passes.
        if (!OpenLockManeger.i.TestOnLockTowers(correctIndex))
            return OperationResult.needUnlock;

        if (CurrTowerState != null)
            return OperationResult.invalidOperation;

        if (!ignoreEnergy)
        {
            if (Money.i.Value < info.cost)
                return OperationResult.noEnergy;
            Money.i.Value -= info.cost;
        }
        CurrTowerState = new KeyValuePair<TowerType, byte>(towerType, 0);
        return OperationResult.success;
    }

    public OperationResult Upgrade(bool energyIgnore = false)
    {
        HideOpenedMediator();

        if (CurrTowerState == null)
            return OperationResult.invalidOperation;

        var towerInfo = StaticBaseInformation.GetTowerInfo(CurrTowerState.Value.Key);

        // A tower at its last listed level cannot be upgraded; with three levels, level 2 is the
        // cap.
        if (CurrTowerState.Value.Value >= towerInfo.Count() - 1)
            return OperationResult.invalidOperation;


        var nextLvlInfo = towerInfo[(byte)(CurrTowerState.Value.Value + 1)];
        if (!energyIgnore)
        {
            // Only the difference between the next and current level costs is charged, so going
            // from a cost of 100 to 180 charges 80. Level costs therefore act as cumulative
            // totals, which is what Sale refunds from.
            var cost = nextLvlInfo.cost - towerInfo[CurrTowerState.Value.Value].cost;
            if (cost > Money.i.Value)
                return OperationResult.noEnergy;
            Money.i.Value -= cost;
        }
        CurrTowerState = new KeyValuePair<TowerType, byte>(CurrTowerState.Value.Key, (byte)(CurrTowerState.Value.Value + 1));
        return OperationResult.success;
    }

    public OperationResult Sale()
    {
        HideOpenedMediator();

        if (CurrTowerState == null)
            return OperationResult.invalidOperation;

        var towerInfo = StaticBaseInformation.GetTowerInfo(CurrTowerState.Value.Key);

        if (CurrTowerState.Value.Value > (byte)(towerInfo.Count() - 1))
            return OperationResult.invalidOperation;

        TowerInformation nowState = towerInfo[CurrTowerState.Value.Value];
        Money.i.Value += (int)(nowState.cost * SaleRate);
        // Clearing the state destroys the tower through the setter and fires TowerStateChanged
        // with a null new state.
        CurrTowerState = null;
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.sellTower);
        return OperationResult.success;
    }

    private void OnEnable()
    {
        if (pointBuildTower == null)
            pointBuildTower = GetComponent<Transform>(); 

        MouseClickEvent.Tapped += OnTapped;
    }

    private void OnTapped(Vector2 arg1, Collider arg2)
    {
        // A tap on any other collider closes this spot's menu, so each spot closes its own menu
        // when the player taps elsewhere.
        if (arg2 != cachedCollider)
        {
            HideOpenedMediator();
            return;
        }
        // A second tap on the same spot while its menu is open only closes the menu.
        if (openedMediator != null)
        {
            HideOpenedMediator();
            return;
        }
        // The pause check comes after the closing branches, so an open menu can still be closed
        // while paused.
        if (PauseManager.IsPaused)
            return;

        if (CurrTowerState == null)
        {
            ShowMediator<BuyPodMenuMediator>();
            return;
        }

        // Levels 0 and 1 open the upgrade menu, and level 2 and above open the sell menu.
        if (CurrTowerState.Value.Value < 2)
        {
            ShowMediator<UpgradePodMenuMediator>();
            return;
        }

        ShowMediator<SellPodMenuMediator>();
    }

    private void ShowMediator<T>()
        where T : BasePodMenuMediator
    {
        // A spot keeps at most one menu: any open one is hidden before the new dialog is shown and
        // bound to this spot through Init.
        HideOpenedMediator();

        openedMediator = ApplicationManager.Instance.UIManager.ShowDialog<T>();
        openedMediator.Init(this);
        openedMediator.Show();
    }

    public void HideOpenedMediator()
    {
        if (openedMediator == null)
            return;
        openedMediator.Hide();
        openedMediator = null;
    }

    public void ShowProjector(float distance)
    {
        radiusComponent.enabled = true;
        radiusComponent.orthographicSize = distance;
    }

    public void HideProjector()
    {
        if (radiusComponent != null)
            radiusComponent.enabled = false;
    }

    /// <summary>
    /// Unsubscribes from the static tap event, so a disabled spot no longer reacts until OnEnable
    /// subscribes it again.
    /// </summary>
    private void OnDisable()
    {
        MouseClickEvent.Tapped -= OnTapped;
    }
}
