// The game's database of towers, spells, monsters and defence systems ("StaticData/base information").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using __DefendSystem = DefenderObject.DefendSystem;

/// <summary>
/// Static game data. An "sbi" (static-base index) is an index into towers, spells or monsters; for
/// defence systems it runs over every (system, level) pair in DefendSystem order: drone levels
/// first, then mines, then addHp.
/// </summary>
public class StaticBaseInformation : MonoBehaviour
{
    public static StaticBaseInformation instance;

    #region inspector

    /// <summary>
    /// Every tower level, in sbi order (the order of ResourceLoader's tower prefabs).
    /// </summary>
    public List<TowerInformation> towers = new List<TowerInformation>();
    public List<SpellInformation> spells = new List<SpellInformation>();
    public List<MonsterInformation> monsters = new List<MonsterInformation>();

    [SerializeField]
    private DronSystemInfo dronSystem;
    [SerializeField]
    private MinesSystemInfo minesSystem;
    [SerializeField]
    private AddHpSystemInfo addHpSystem;

    #endregion

    private static readonly __DefendSystem[] defendSystems = (__DefendSystem[])Enum.GetValues(typeof(__DefendSystem));

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        UITranslate.LanguageChanged += Translate;
    }

    private void OnDisable()
    {
        UITranslate.LanguageChanged -= Translate;
    }

    /// <summary>
    /// Names and descriptions in the current language, by sbi from the translation groups.
    /// </summary>
    private void Translate()
    {
        for (int q = 0; q < towers.Count; q++)
            towers[q].Translate(UITranslate.Translate(q, TranslateType.Towers), UITranslate.Translate(q, TranslateType.TowersDescription));
        for (int q = 0; q < spells.Count; q++)
            spells[q].Translate(UITranslate.Translate(q, TranslateType.Spells), UITranslate.Translate(q, TranslateType.SpellsDescription));
        for (int q = 0; q < monsters.Count; q++)
            monsters[q].Translate(UITranslate.Translate(q, TranslateType.Monsters), UITranslate.Translate(q, TranslateType.MonstersDescription));
        for (int q = 0; q < DefenceCount; q++)
            GetDefenceSbiInfo(q).Translate(UITranslate.Translate(q, TranslateType.Defenders), UITranslate.Translate(q, TranslateType.DefendersDescription));
    }

    #region towers

    /// <summary>
    /// The upgrade chain of one tower family, indexed by upgrade level.
    /// </summary>
    public class TowerInfo : IEnumerable<TowerInformation>
    {
        private readonly List<TowerInformation> levels;

        public TowerInfo(IEnumerable<TowerInformation> levels)
        {
            this.levels = levels.ToList();
        }

        /// <summary>
        /// Null past the last level.
        /// </summary>
        public TowerInformation this[byte upgrade]
        {
            get { return upgrade < levels.Count ? levels[upgrade] : null; }
        }

        public IEnumerator<TowerInformation> GetEnumerator()
        {
            return levels.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The towers of this family, ordered by their upgrade stage.
    /// </summary>
    public static TowerInfo GetTowerInfo(TowerType type)
    {
        return new TowerInfo(instance.towers.Where(t => t.type == type).OrderBy(t => t.UpgradeStage));
    }

    #endregion

    /// <summary>
    /// Where value lies between min and max, as 0..1, but never below minResult.
    /// </summary>
    public static float CalculateCoefficient(float value, float min, float max, float minResult)
    {
        return Mathf.Clamp(DigMetods.CalculateCoefficient(value, min, max), minResult, 1f);
    }

    /// <summary>
    /// The entry of that content type and sbi; null when there is none.
    /// </summary>
    public static IBaseInformation GetSbiInfo(ContentType type, int sbi)
    {
        switch (type)
        {
            case ContentType.Tower:
                return ItemAt(instance.towers, sbi);
            case ContentType.Spell:
                return ItemAt(instance.spells, sbi);
            case ContentType.Monster:
                return ItemAt(instance.monsters, sbi);
            case ContentType.Defender:
                return GetDefenceSbiInfo(sbi);
        }
        Debug.LogError("GetSbiInfo: unknow content type " + type);
        return null;
    }

    #region defence systems

    /// <summary>
    /// Number of defence sbi: the levels of all systems together.
    /// </summary>
    public static int DefenceCount
    {
        get { return defendSystems.Sum(s => (int)GetDefenceSystemUpgrateCount(s)); }
    }

    public static ITowerDefenceSystemInfo GetDefenceSystemInfo(__DefendSystem system)
    {
        switch (system)
        {
            case __DefendSystem.drone:
                return instance.dronSystem;
            case __DefendSystem.mines:
                return instance.minesSystem;
            case __DefendSystem.addHp:
                return instance.addHpSystem;
        }
        return null;
    }

    /// <summary>
    /// The system's prefab; the one in ResourceLoader.Defenders when the data names none.
    /// </summary>
    public static GameObject GetDefenceSystemPrefab(__DefendSystem system)
    {
        ITowerDefenceSystemInfo info = GetDefenceSystemInfo(system);
        if (info != null && info.Prefab != null)
            return info.Prefab;
        return Resources.Load(ResourceLoader.Defenders[system]) as GameObject;
    }

    public static byte GetDefenceSystemUpgrateCount(__DefendSystem system)
    {
        ITowerDefenceSystemInfo info = GetDefenceSystemInfo(system);
        return info == null ? (byte)0 : info.UpgradeCount;
    }

    /// <summary>
    /// One level of a system; null past the last level.
    /// </summary>
    public static DefenderInformation GetDefenceUpgradeInfo(__DefendSystem system, byte upgrade)
    {
        var info = GetDefenceSystemInfo(system) as ITowerDefenceSystemInfo<DefenderInformation>;
        return info == null ? null : info[upgrade];
    }

    /// <summary>
    /// The level a defence sbi stands for; null when the sbi is out of range.
    /// </summary>
    public static DefenderInformation GetDefenceSbiInfo(int sbi)
    {
        __DefendSystem system;
        byte upgrade;
        if (!TryGetDefenceTypeBySbi(sbi, out system, out upgrade))
            return null;
        return GetDefenceUpgradeInfo(system, upgrade);
    }

    /// <summary>
    /// Splits a defence sbi into its system and level; an sbi out of range is logged and gives the
    /// first system's level 0.
    /// </summary>
    public static void GetDefenceTypeBySbi(int sbi, out __DefendSystem system, out byte upgrade)
    {
        if (!TryGetDefenceTypeBySbi(sbi, out system, out upgrade))
            Debug.LogError("GetDefenceTypeBySbi: unknow sbi " + sbi);
    }

    /// <summary>
    /// The defence sbi of a system's level.
    /// </summary>
    public static int GetSbiDefence(__DefendSystem system, byte upgrade)
    {
        int sbi = upgrade;
        foreach (__DefendSystem s in defendSystems)
        {
            if (s == system)
                break;
            sbi += GetDefenceSystemUpgrateCount(s);
        }
        return sbi;
    }

    private static bool TryGetDefenceTypeBySbi(int sbi, out __DefendSystem system, out byte upgrade)
    {
        int rest = sbi;
        foreach (__DefendSystem s in defendSystems)
        {
            int count = GetDefenceSystemUpgrateCount(s);
            if (rest >= 0 && rest < count)
            {
                system = s;
                upgrade = (byte)rest;
                return true;
            }
            rest -= count;
        }
        system = defendSystems[0];
        upgrade = 0;
        return false;
    }

    #endregion

    private static T ItemAt<T>(List<T> list, int index) where T : class
    {
        if (index >= 0 && index < list.Count)
            return list[index];
        Debug.LogError("unknow sbi " + index);
        return null;
    }
}
