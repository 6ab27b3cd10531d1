/*
 * Runs in-battle purchases of towers, spells and defence systems through one pending purchase kept
 * in static fields. Each entry point records what is being bought. It then applies it at once when
 * it is unlocked and affordable, or opens the buy confirmation window for missing energy or locked
 * content. The window's outcome comes back through ConfirmEnergyPurchase, ComfirmContentPurchase
 * or CanselPurchase, and Confirm re-checks the recorded item before applying it.
 */
using UnityEngine;

public class InBattlePurchase : MonoBehaviour
{
    /// <summary>
    /// True while a confirmation window is open for the recorded purchase; each entry point clears
    /// it first, so only the latest purchase can be confirmed.
    /// </summary>
    public static bool waitingPurchase { get; private set; }
    private static ContentType contentType;
    private static int lastSbi;
    private static DefenderObject.DefendSystem defenderType;
    private static byte? upgrade;
    private static BuildingArea lastArea;

    public static void ConfirmEnergyPurchase()
    {
        if (!waitingPurchase)
            return;
        Confirm(false);
    }

    /// <summary>
    /// Ignores confirmations that arrive when nothing is pending or that don't match the recorded
    /// type and index. Towers and spells are paid from donateMoney and unlocked here; defenders pay
    /// nothing here. Confirm(true) then applies the purchase without spending energy.
    /// </summary>
    public static void ComfirmContentPurchase(ContentType _type, int _sbi)
    {
        if (!waitingPurchase || _type != contentType || lastSbi != _sbi)
            return;
        IBaseInformation info = StaticBaseInformation.GetSbiInfo(_type, _sbi);
        if (info == null)
        {
            Debug.LogError("unknow content " + _type + " " + _sbi);
            return;
        }
        switch (_type)
        {
            case ContentType.Tower:
                Profile.donateMoney -= info.DonatCost;
                OpenLockManeger.UnlockTower(lastSbi);
                break;
            case ContentType.Spell:
                Profile.donateMoney -= info.DonatCost;
                OpenLockManeger.UnlockSpell(lastSbi);
                break;
            case ContentType.Defender:
                break;
            default:
                Debug.LogError("error content type " + _type);
                break;
        }
        Confirm(true);
    }

    /// <summary>
    /// Clears the pending flag first, so the purchase ends even when a check below returns early.
    /// Each check drops the purchase if things changed meanwhile: the tower or spell is no longer
    /// unlocked, or the defender's upgrade level differs from the one recorded.
    /// </summary>
    private static void Confirm(bool ignoreEnergy)
    {
        waitingPurchase = false;
        if (contentType == ContentType.Tower && !OpenLockManeger.i.TestOnLockTowers(lastSbi))
            return;
        if (contentType == ContentType.Spell && !OpenLockManeger.TestLockSpell(lastSbi))
            return;
        if (contentType == ContentType.Defender && DefenderObject.GetUpgradeState(defenderType) != upgrade)
            return;
        if (contentType == ContentType.Tower)
        {
            // An area with no tower state gets a new tower of the recorded type; an occupied one
            // is upgraded.
            if (!lastArea.CurrTowerState.HasValue)
                lastArea.Build(StaticBaseInformation.instance.towers[lastSbi].type, ignoreEnergy);
            else
                lastArea.Upgrade(ignoreEnergy);
        }
        if (contentType == ContentType.Spell)
            SkillCreationUtils.BuySkill(lastSbi, ignoreEnergy);
        if (contentType == ContentType.Defender)
        {
            // ignoreEnergy is true only when coming from a content purchase, which for defenders
            // buys the next upgrade; activation follows if the system is not yet active.
            if (ignoreEnergy)
                DefenderObject.TryUpgrade(defenderType);
            if (!DefenderObject.GetActiveState(defenderType))
                DefenderObject.TryActivate(defenderType, ignoreEnergy);
        }
    }

    public static void CanselPurchase()
    {
        waitingPurchase = false;
    }

    public static void TowerPurchase(TowerType type, byte upgrade, BuildingArea area)
    {
        if (ApplicationManager.IsSpawnStarted && PauseManager.IsPaused)
            return;
        TowerInformation info = StaticBaseInformation.GetTowerInfo(type)[upgrade];
        int sbi = StaticBaseInformation.instance.towers.IndexOf(info);
        waitingPurchase = false;
        contentType = ContentType.Tower;
        lastSbi = sbi;
        lastArea = area;

        // On an occupied area the price is the step from the previous level: level 2 at 150 over
        // level 1 at 100 costs 50.
        int price = info.cost;
        if (lastArea.CurrTowerState.HasValue)
            price -= StaticBaseInformation.GetTowerInfo(type)[(byte)(upgrade - 1)].cost;
        if (OpenLockManeger.i.TestOnLockTowers(sbi))
        {
            if (price <= Money.i.Value)
                Confirm(false);
            else
                BuyEnergy(price - Money.i.Value);
        }
        else
            BuyContent();
    }

    public static void SpellPurchase(int sbiId)
    {
        if (ApplicationManager.IsSpawnStarted && PauseManager.IsPaused)
            return;
        waitingPurchase = false;
        contentType = ContentType.Spell;
        lastSbi = sbiId;
        SpellInformation spell = StaticBaseInformation.instance.spells[sbiId];
        if (OpenLockManeger.TestLockSpell(sbiId))
        {
            if (spell.cost <= Money.i.Value)
                Confirm(false);
            else
            {
                BuyEnergy(spell.cost - Money.i.Value);
                waitingPurchase = true;
            }
        }
        else
        {
            BuyContent();
            waitingPurchase = true;
        }
    }

    static void DefenceSystemPurchase(DefenderObject.DefendSystem system)
    {
        waitingPurchase = false;
        contentType = ContentType.Defender;
        defenderType = system;
        upgrade = DefenderObject.GetUpgradeState(defenderType);
    }

    public static void DefenceSystemActivate(DefenderObject.DefendSystem system)
    {
        if (ApplicationManager.IsSpawnStarted && PauseManager.IsPaused)
            return;
        DefenceSystemPurchase(system);
        // Activation needs an existing upgrade state; a null state is logged and nothing is
        // bought.
        if (!upgrade.HasValue)
        {
            Debug.LogError("upgrade is null");
            return;
        }
        lastSbi = StaticBaseInformation.GetSbiDefence(system, upgrade.Value);
        IBaseInformation info = StaticBaseInformation.GetDefenceUpgradeInfo(defenderType, upgrade.Value);
        if (info.EnergyCost <= Money.i.Value)
            Confirm(false);
        else
        {
            BuyEnergy(info.EnergyCost - Money.i.Value);
            waitingPurchase = true;
        }
    }

    public static void DefenceSystemUpgrade(DefenderObject.DefendSystem system)
    {
        if (ApplicationManager.IsSpawnStarted && PauseManager.IsPaused)
            return;
        DefenceSystemPurchase(system);
        // The next level is one above the current one, or 0 when there is none; with 3 levels,
        // current level 2 gives 3, which is rejected.
        byte upgradeState;
        if (upgrade.HasValue)
            upgradeState = (byte)(upgrade.Value + 1);
        else
            upgradeState = 0;
        if (upgradeState >= StaticBaseInformation.GetDefenceSystemUpgrateCount(defenderType))
        {
            Debug.LogError(defenderType + " allready upgrated");
            return;
        }
        lastSbi = StaticBaseInformation.GetSbiDefence(system, upgradeState);
        // Upgrades go through the content window, never straight to energy.
        BuyContent();
        waitingPurchase = true;
    }

    /// <summary>
    /// Both window helpers show the confirmation dialog and mark the purchase as pending; count is
    /// the energy shortfall.
    /// </summary>
    static void BuyEnergy(int count)
    {
        UIBuyConfirmWindow buyW = ApplicationManager.Instance.UIManager.ShowDialog<UIBuyConfirmWindow>();
        buyW.BuyEnergy(count);
        waitingPurchase = true;
    }

    static void BuyContent()
    {
        UIBuyConfirmWindow buyW = ApplicationManager.Instance.UIManager.ShowDialog<UIBuyConfirmWindow>();
        buyW.BuyContent(contentType, lastSbi);
        waitingPurchase = true;
    }
}
