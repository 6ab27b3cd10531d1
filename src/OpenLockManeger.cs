/*
 * Records which levels, towers, spells, monsters and defender systems the player has opened, both
 * in per-level inspector data and in PlayerPrefs. For levels, towers and spells, the presence of a
 * PlayerPrefs key means opened. The Unlock methods write the key and set the matching flag to
 * true, the Lock methods delete the key and set the flag to false, and the Test methods check
 * whether the key exists. On Awake in play, the fixed minimum is opened, the current level's
 * configured flags are written to prefs, and prefs are then read back into memory. In edit mode,
 * Update sizes the level list and each level's arrays to match the build and
 * StaticBaseInformation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Action = System.Action;

[ExecuteInEditMode]
public class OpenLockManeger : MonoBehaviour
{
    #region Keys
    const string keyLL = "lockLevel";
    const string keyLT = "lockTower";
    const string keyLS = "lockSpell";
    const string keyWC = "isWasCompletedLevel";
    #endregion Keys

    static OpenLockManeger thisComponent;

    public List<OpenLock> levels = new List<OpenLock>();
    public List<bool> unlockedMonsters;

    [SerializeField]
    private List<DefenderSystemProgressPreffs> unlockedDefendSystems = new List<DefenderSystemProgressPreffs>();

    /// <summary>
    /// Finds the scene instance once and caches it statically. Every static method here goes
    /// through it, so an instance must exist in the scene.
    /// </summary>
    public static OpenLockManeger i
    {
        get
        {
            if (thisComponent == null)
            {
                thisComponent = FindObjectOfType<OpenLockManeger>();
            }
            return thisComponent;
        }
        set { thisComponent = value; }
    }

    public int currentLevel
    {
        // Build scene indexes from 3 upward map to level indexes from 0, e.g. loadedLevel 5 gives
        // 2; lower scene indexes clamp to 0.
        get { return Mathf.Clamp(Application.loadedLevel - 3, 0, Application.levelCount - 3); }
    }

    public OpenLock nowLevel
    {
        get{return levels[currentLevel];}
    }

    public bool isWasCompleted
    {
        get{return nowLevel.isWasCompleted;}
    }

    private void Awake()
    {
        if (Application.isPlaying)
        {
            // Order matters: the minimum set and the current level's flags are written to prefs
            // first, so that LoadLocked then reads them back into every level.
            ApplyMinimumLocked();
            TestOnNewUnlocked();
            LoadLocked();
        } 
    }
    private void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }

        // Grows levels until it has one entry per build scene beyond the first three.
        while (Application.levelCount - 3 > levels.Count)
        {
            if (levels.Count > Application.levelCount - 3)
            {
                levels.RemoveAt(levels.Count - 1);
            }
            else
            {
                levels.Add(new OpenLock());
            }
        }

        for (int i = 0; i < levels.Count; i++)
        {
            // Each call also carries flags forward through all levels; see ReCalculateSizeArray.
            levels[i].ReCalculateSizeArray();
        }
    }

    #region StaticMetods

    #region Applying

    public static void UnlockLevel(int index)
    {
        PlayerPrefs.SetInt(keyLL + index, 1);
        // Here true marks the level as opened, matching the key written above.
        i.levels[index].isLockLevel = true;
        AppyLockedLevel(index);
    }
    public static void UnlockLevel()
    {
        // Opens the level after the current one. Unlike the indexed overload, it raises no
        // ChangeLockedLevel event.
        PlayerPrefs.SetInt(keyLL + (i.currentLevel + 1), 1);

        if (Application.loadedLevel != Application.levelCount - 1) //последний уровень функция будет крашится так как нет следующего левела
        {
            i.levels[i.currentLevel + 1].isLockLevel = true;
        }
    }

    public static void UnlockTower(int index)
    {
        // The stored value is 0; only the key's presence is checked elsewhere.
        PlayerPrefs.SetInt(keyLT + index, 0);

        // A tower opened once is marked opened in every level's data.
        for (int i = 0; i < OpenLockManeger.i.levels.Count; i++)
        {
            OpenLockManeger.i.levels[i].isLockTowers[index] = true;
        }
        AppyLockedTower(index);
    }
    public static void UnlockSpell(int index)
    {
        PlayerPrefs.SetInt(keyLS + index, 0);
        for (int i1 = 0; i1 < i.levels.Count; i1++)
        {
            i.levels[i1].isLockSpells[index] = true;
        }
        AppyLockedSpell(index);
    }

    public static void UnlockMonster(int monsterIndex)
    {

        // Monster state is kept only in this list, with no PlayerPrefs write, and the index must
        // lie within the list.
        i.unlockedMonsters[monsterIndex] = true;
        if (i.ChangeLockedMonsterWithIndex != null)
        {
            i.ChangeLockedMonsterWithIndex(monsterIndex);
        }
    }

    public void UnlockedAll()
    {
        UnlockedLevels();
        UnlockedTowers();
        UnlockedSpells();
    }
    public void UnlockedLevels()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            UnlockLevel(i);
        }
    }
    public void UnlockedTowers()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < OpenLockManeger.i.levels[i1].isLockTowers.Length; i++)
            {
                UnlockTower(i);
            }
        }

    }
    public void UnlockedSpells()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < OpenLockManeger.i.levels[i1].isLockSpells.Length; i++)
            {
                UnlockSpell(i);
            }
        }
    }
    #endregion

    #region Lockeds
    /// <summary>
    /// Deletes the level key and clears the flag without raising any event.
    /// </summary>
    public static void LockLevel(int index)
    {
        if (PlayerPrefs.HasKey(keyLL + index))
        {
            PlayerPrefs.DeleteKey(keyLL + index);
        }

        i.levels[index].isLockLevel = false;
    }
    public static void LockLevel()
    {
        if (PlayerPrefs.HasKey(keyLL + i.currentLevel))
        {
            PlayerPrefs.DeleteKey(keyLL + i.currentLevel);
        }

        i.levels[i.currentLevel].isLockLevel = false;
    }

    public static void SetCompleteLevel()
    {
        // Completion is also recorded by key presence; the stored 0 is never read.
        PlayerPrefs.SetInt(keyWC + i.currentLevel, 0);
        i.nowLevel.isWasCompleted = true;
    }

    public static void LockTower(int index)
    {
        if (PlayerPrefs.HasKey(keyLT + index))
        {
            PlayerPrefs.DeleteKey(keyLT + index);
        }

        for (int i = 0; i < OpenLockManeger.i.levels.Count; i++)
        {
            OpenLockManeger.i.levels[i].isLockTowers[index] = false;
        }

        AppyLockedTower(index);
    }
    public static void LockSpell(int index)
    {
        if (PlayerPrefs.HasKey(keyLS + index))
        {
            PlayerPrefs.DeleteKey(keyLS + index);
        }
        for (int i1 = 0; i1 < i.levels.Count; i1++)
        {
            i.levels[i1].isLockSpells[index] = false;
        }
        AppyLockedSpell(index);
    }

    public void LockedAll()
    {
        LockedLevels();
        LockedTowers();
        LockedSpells();
    }
    public void LockedLevels()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            LockLevel(i);
        }
    }
    public void LockedTowers()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < OpenLockManeger.i.levels[i1].isLockTowers.Length; i++)
            {
                LockTower(i);
            }
        }

    }
    public void LockedSpells()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < OpenLockManeger.i.levels[i1].isLockSpells.Length; i++)
            {
                LockSpell(i);
            }
        }
    }

    #endregion

    #region TestMetods

    /// <summary>
    /// True means opened, because the Unlock methods create these keys and the Lock methods delete
    /// them.
    /// </summary>
    public static bool TestLockLevel(int id)
    {
        return PlayerPrefs.HasKey(keyLL + id);
    }
    public static bool TestLockTower(int id)
    {
        return PlayerPrefs.HasKey(keyLT + id);
    }
    public static bool TestLockSpell(int id)
    {
        return PlayerPrefs.HasKey(keyLS + id);
    }

    public bool TestOnLockTowers(int index)
    {
        // Reads the current level's serialized flag, not PlayerPrefs.
        return levels[currentLevel].isLockTowers[index];
    }

    public bool TestUnlockMonster(int index)
    {

        return unlockedMonsters[index];
    }
    #endregion 

    #endregion

    #region private

    private static void ApplyMinimumLocked()
    {
        // Level 0 and towers 0 and 12 are opened on every start, so each level's tower array needs
        // at least 13 entries.
        UnlockLevel(0);
        UnlockTower(0);
        UnlockTower(12);
    }
    private void LoadLocked()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            #region Левелы

            // A key that exists sets the flag to true; when the key is missing, the serialized
            // value stays as it is.
            if (PlayerPrefs.HasKey(keyLL + i))
            {
                levels[i].isLockLevel = PlayerPrefs.HasKey(keyLL + i);
            }

            #endregion

            #region Башни

            for (int i1 = 0; i1 < levels[i].isLockTowers.Length; i1++)
            {
                if (PlayerPrefs.HasKey(keyLT + i1))
                {
                    levels[i].isLockTowers[i1] = PlayerPrefs.HasKey(keyLT + i1);
                }
            }
            #endregion

            #region Скилы

            for (int i1 = 0; i1 < levels[i].isLockSpells.Length; i1++)
            {
                if (PlayerPrefs.HasKey(keyLS + i1))
                {
                    levels[i].isLockSpells[i1] = PlayerPrefs.HasKey(keyLS + i1);
                }
            }
            #endregion

            if (PlayerPrefs.HasKey(keyWC + i))
            {
                levels[i].isWasCompleted = PlayerPrefs.HasKey(keyWC + i);
            }
            
        }

        //Системы патронтов
        for (int i = 0; i < unlockedDefendSystems.Count; i++)
        {
            // Loads the stored byte level. A missing key sets Level to null, which the Test
            // methods treat as not opened.
            if (PlayerPrefs.HasKey(keysDefendSystems[unlockedDefendSystems[i].TypeOfSystem]))
            {
                unlockedDefendSystems[i].Level =
                    (byte) PlayerPrefs.GetInt(keysDefendSystems[unlockedDefendSystems[i].TypeOfSystem]);
            }
            else
            {
                unlockedDefendSystems[i].Level = null;
            }
        }
    }
    private void TestOnNewUnlocked()
    {
        for (int i = 0; i < nowLevel.isLockTowers.Length; i++)
        {
            // Flags set in the inspector for the current level but not yet in prefs are opened
            // now, which writes them to prefs.
            if (nowLevel.isLockTowers[i] && !PlayerPrefs.HasKey(keyLT + i))
            {
                UnlockTower(i);
            }
        }
        for (int i = 0; i < nowLevel.isLockSpells.Length; i++)
        {
            if (nowLevel.isLockSpells[i] && !PlayerPrefs.HasKey(keyLS + i))
            {
                UnlockSpell(i);
            }
        }
    }

    //----Applied functions
    private static void AppyLockedTower(int towerIndex)
    {
        // Listeners are notified only in play mode.
        if(!Application.isPlaying) return;
        if (i.ChangeLockedTower != null)
        {
            i.ChangeLockedTower();
        }
        if (i.ChangeLockedTowerWithIndex != null)
        {
            i.ChangeLockedTowerWithIndex(towerIndex);
        }
    }
    private static void AppyLockedSpell(int spellIndex)
    {
        if (!Application.isPlaying) return;
        if (i.ChangeLockedSpell != null)
        {
            i.ChangeLockedSpell();
        }
        if (i.ChangeLockedSpellWithIndex != null)
        {
            i.ChangeLockedSpellWithIndex(spellIndex);
        }
    }
    private static void AppyLockedLevel(int id)
    {
        if (i.ChangeLockedLevel != null && Application.isPlaying)
        {
            i.ChangeLockedLevel(id);
        }
    }

    /// <summary>
    /// Clears only the serialized per-level flags; PlayerPrefs keys are left as they are.
    /// </summary>
    [ContextMenu("Отключить все автоматическое разблокирование пушек")]
    private void OffAllUnlockedTower()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < levels[i1].isLockTowers.Length; i++)
            {
                levels[i1].isLockTowers[i] = false;
            }
        }
    }
    [ContextMenu("Отключить все автоматическое разблокирование скилов")]
    private void OffAllUnlockedSpell()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < levels[i1].isLockSpells.Length; i++)
            {
                levels[i1].isLockSpells[i] = false;
            }
        }
    }
    [ContextMenu("Отключить все автоматическое разблокирование всего")]
    private void OffAllUnlocked()
    {
        for (int i1 = 0; i1 < levels.Count; i1++)
        {
            for (int i = 0; i < levels[i1].isLockTowers.Length; i++)
            {
                levels[i1].isLockTowers[i] = false;
            }
            for (int i = 0; i < levels[i1].isLockSpells.Length; i++)
            {
                levels[i1].isLockSpells[i] = false;
            }
        }
    }
    #endregion
    /// <summary>
    /// Per-level data: whether the level is opened, which towers and spells are opened on it, and
    /// whether it was completed.
    /// </summary>
    [Serializable]
    public class OpenLock
    {
        public OpenLock()
        {
            
        }
        /// <summary>
        /// Copies the source's tower and spell arrays.
        /// </summary>
        public OpenLock(OpenLock sorceComponent)
        {
            // name, isLockLevel and isWasCompleted keep their default values.
            isLockTowers = (bool[])sorceComponent.isLockTowers.Clone();
            isLockSpells = (bool[])sorceComponent.isLockSpells.Clone();
        }
        public void ReCalculateSizeArray()
        {
            // Without StaticBaseInformation the arrays are left untouched.
            if (StaticBaseInformation.instance == null)
            {
                return;
            }
            // Resizes the arrays to the current tower and spell counts, keeping existing flags and
            // padding with false. For example, 3 flags and 5 towers give [a,b,c,false,false],
            // while 5 flags and 3 towers drop the last two.
            var buf = new List<bool>();
            for (int i = 0; i < StaticBaseInformation.instance.towers.Count; i++)
            {
                if (i < isLockTowers.Length)
                {
                    buf.Add(isLockTowers[i]);
                }
                else
                {
                    buf.Add(false);
                }
            }
            isLockTowers = buf.ToArray();
            buf.Clear();

            for (int i = 0; i < StaticBaseInformation.instance.spells.Count; i++)
            {
                if (i < isLockSpells.Length)
                {
                    buf.Add(isLockSpells[i]);
                }
                else
                {
                    buf.Add(false);
                }

            }
            isLockSpells = buf.ToArray();
            buf.Clear();

            // Any tower or spell flagged in an earlier level is then flagged in every later level,
            // e.g. tower 4 set on level 1 becomes set on levels 2 onward. Flags are never cleared
            // here.
            for (int i = 0; i < OpenLockManeger.i.levels.Count; i++)
            {
                for (int i1 = 0; i1 < i; i1++)
                {
                  for (int j = 0; j < OpenLockManeger.i.levels[i].isLockTowers.Length; j++)
                  {
                      if (OpenLockManeger.i.levels[i1].isLockTowers[j])
                      {
                          OpenLockManeger.i.levels[i].isLockTowers[j] = true;
                      }
                  }
                    for (int j = 0; j < OpenLockManeger.i.levels[i].isLockSpells.Length; j++)
                    {
                        if (OpenLockManeger.i.levels[i1].isLockSpells[j])
                 
                        {
                            OpenLockManeger.i.levels[i].isLockSpells[j] = true;
                        }
                    }
                }
            }
        }
        #region Полня
        public string name = "sample name";

        /// <summary>
        /// true means opened; new entries start as true.
        /// </summary>
        public bool isLockLevel = true;

        public bool[] isLockTowers = new bool[0];

        public bool[] isLockSpells = new bool[0];

        public bool isWasCompleted;
        #endregion Полня
    }

    public static byte? GetTowerDefendSystemUpgradeState(DefenderObject.DefendSystem system)
    {
        // FirstOrDefault returns null when no entry matches, and reading Level then throws, so
        // each queried system needs an entry. A null Level means not opened.
        return i.unlockedDefendSystems.FirstOrDefault(arg => arg.TypeOfSystem == system).Level;
    }

    public static bool TestTowerDefendSystemUpgrade(DefenderObject.DefendSystem system, byte up)
    {
        byte? level = i.unlockedDefendSystems.FirstOrDefault(arg => arg.TypeOfSystem == system).Level;
        // True only when a level exists and is at least up, e.g. level 2 gives false for up 3 and
        // true for up 2.
        if(!level.HasValue || (level.HasValue && level.Value <up))
            return false;

        return true;
    }

    public static bool TestTowerDefendSystemUpgrade(DefenderObject.DefendSystem system)
    {
        byte? level = i.unlockedDefendSystems.FirstOrDefault(arg => arg.TypeOfSystem == system).Level;   
        if(!level.HasValue)
            return false;

        return true;
    }

    /// <summary>
    /// Writes PlayerPrefs and the in-memory Level.
    /// </summary>
    public static bool SetTowerDefendSystemUpgradeState(DefenderObject.DefendSystem system, byte? state)
    {
        // A null state is refused and nothing is written.
        if(!state.HasValue)
            return false;

        PlayerPrefs.SetInt(keysDefendSystems[system],state.Value);
        i.unlockedDefendSystems.FirstOrDefault(arg => arg.TypeOfSystem == system).Level = state;
        return true;
    }

    /// <summary>
    /// Maps each defender system to its PlayerPrefs key. A system missing here makes the lookups in
    /// LoadLocked and SetTowerDefendSystemUpgradeState throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<DefenderObject.DefendSystem, string> keysDefendSystems =
        new Dictionary<DefenderObject.DefendSystem, string>()
        {
            {DefenderObject.DefendSystem.mines,"DefendSystemMine"},
            {DefenderObject.DefendSystem.drone,"DefendSystemDrone"},
            {DefenderObject.DefendSystem.addHp,"DefendSystemAddHp"}
        };


    [Serializable]
    public class DefenderSystemProgressPreffs
    {
        /// <summary>
        /// Unity does not serialize nullable fields, so this value exists only at runtime, where
        /// LoadLocked fills it.
        /// </summary>
        public byte? Level;
        public DefenderObject.DefendSystem TypeOfSystem;
        public DefenderSystemProgressPreffs(DefenderObject.DefendSystem typeOfSystem)
        {
            TypeOfSystem = typeOfSystem;
        }
    }

    /// <summary>
    /// The tower, spell and level events fire only in play mode, from the Appy methods; the monster
    /// event fires from UnlockMonster in any mode.
    /// </summary>
    public event DELEGATE_void ChangeLockedTower;
    public event Action<int> ChangeLockedTowerWithIndex ;
    public event DELEGATE_void ChangeLockedSpell;
    public event Action<int> ChangeLockedSpellWithIndex;
    public event Action<int> ChangeLockedMonsterWithIndex;
    public event DELEGATE_INT ChangeLockedLevel;

    public static event Action BigRedButtonUnLocked;
}
