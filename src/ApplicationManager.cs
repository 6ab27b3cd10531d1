/*
 * Acts as the app-wide controller that survives scene loads and maps Unity scene indices to menus,
 * level maps and battle levels. Static helpers read the loaded scene index to work out the current
 * and next battle level and load scenes through LevelLoader. A single instance is reached through
 * Instance, which finds or creates one. On its first Awake and after each later scene load, a
 * battle scene gets a NewContentDetector, a fresh BattleManager GameObject and a reactivated spawn
 * system, and every scene then gets UIManager.InitLevel.
 */
using System;
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
    /// <summary>
    /// Battle levels are scenes 3 to 14 (3 + 12 - 1), so battle level n is scene 3 + n.
    /// </summary>
    public const byte FirstBattleLevel = 3;
    public const byte BattleLevelsCount = 12;

    public SpawnSystemManager SceneSpawnSystemManager;
    public UIManager UIManager;
    public NewContentDetector NewContentDetector;

    public BattleManager battleManager;

    public event Action<byte, LvlState> LvlStateChanged;

    public event Action OnBattleStartEvent;

    /// <summary>
    /// Static so the mode chosen before a load is still there when the battle scene runs;
    /// BattleManager reads it to skip victory checks in infinite mode.
    /// </summary>
    private static LvlState _selectedGameMode = LvlState.easy;

    public static LvlState SelectedGameMode
    {
        get
        {
            return _selectedGameMode;
        }
        set
        {
            _selectedGameMode = value;
        }
    }

    /// <summary>
    /// Происходит (запущена || проиграна || уже выиграна) волна battle
    /// </summary>
    public static bool IsSpawnStarted
    {
        get
        {
            // Reports false outside a battle scene, when no instance exists, or when the spawn
            // manager or its current spawn system is null.
            if (Instance == null || !InBattleScene)
            {
                return false;
            }

            return Instance.SceneSpawnSystemManager == null || Instance.SceneSpawnSystemManager.CurrentSpawnSystem == null ? false : Instance.SceneSpawnSystemManager.CurrentSpawnSystem.IsSpawnStarted;
        }
    }

    static ApplicationManager instance;

    public static TypeLevel CurrentTypeLevel
    {
        get
        {
            // Recomputed on every read from the loaded scene index, so it always follows the scene
            // now loaded.
            return GetLevelType(Application.loadedLevel);
        }
    }

    public static bool InBattleScene
    {
        get
        {
            return CurrentTypeLevel == TypeLevel.battle;
        }
    }

    //ДОСТУП К СТАТИСТИЧЕСКИМ ДАННЫМ

    /// <summary>
    /// Количество уровней
    /// </summary>
    public static byte LvlCount
    {
        get
        {
            return BattleLevelsCount;
        }
    }

    /// <summary>
    /// Получение номера текущего батл уровня
    /// </summary>
    public static byte CurrentPlayingBattleLvl
    {
        get
        {
            if (CurrentTypeLevel == TypeLevel.battle)
            {
                // Scene 5 gives battle level 2. Outside battle the result is 0, the same value as
                // the first battle level.
                return (byte)(Application.loadedLevel - FirstBattleLevel);
            }
            else
            {
                return 0;
            }
        }
    }

    public static byte NextPlayingBattleLvl
    {
        get
        {
            if (CurrentTypeLevel == TypeLevel.battle)
            {
                // Wraps after the last level: scene 14 is level 11, so the next is 0; scene 6
                // gives 4.
                if (CurrentPlayingBattleLvl == BattleLevelsCount - 1)
                {
                    return 0;
                }
                else
                {
                    return (byte)(Application.loadedLevel - FirstBattleLevel + 1);
                }
            }
            else
            {
                return 0;
            }
        }
    }

    //ДОСТУП К СТАТИСТИЧЕСКИМ ДАННЫМ

    public interface ILvlStatistics
    {
        short Waves
        {
            get;
        }

        int Frags
        {
            get;
        }

        TimeSpan ElapsedTime
        {
            get;
        }
    }

    public static bool TryGetMaxLvlState(byte lvlNo, out LvlState state)
    {
        state = LevelSaver.Get(lvlNo).progress;
        // Always reports success, because the saved progress is read unconditionally.
        return true;
    }

    public static bool TryGetBestInfiniteModeTryingInfo(byte lvlNo, out ILvlStatistics stat)
    {
        LevelInfo info = LevelSaver.Get(lvlNo);
        // The stats are handed out whatever the progress; the return value is true only when the
        // level's saved progress is infinite.
        stat = info;

        return info.progress == LvlState.infinite;
    }

    public static bool LoadStartMenu()
    {
        LevelLoader.TryLoad(1);
        return true;
    }

    public static bool LoadStandartLvlMap()
    {
        LevelLoader.TryLoad(15);
        return true;
    }

    public static bool LoadInfiniteLvlMap()
    {
        LevelLoader.TryLoad(2);
        return true;
    }

    public static bool TryLoadBattleLvl(byte lvlNo, LvlState gameMode)
    {
        // Set before loading so the new battle scene sees the chosen mode.
        ApplicationManager.SelectedGameMode = gameMode;
        LevelLoader.TryLoad(FirstBattleLevel + lvlNo);

        FlurryManager.StartBattleClick(lvlNo, gameMode.ToString());

        return true;
    }

    public static bool LoadNextLevel()
    {
        int nextLevelNumber = Application.loadedLevel + 1;

        // With 12 levels the limit is scene 15: scenes up to 14 load the next scene, while leaving
        // scene 14 loads the standard level map and returns false.
        if (nextLevelNumber < ApplicationManager.LvlCount + 3)
        {
            LevelLoader.TryLoad(nextLevelNumber);
            return true;
        }
        else
        {
            LoadStandartLvlMap();
            return false;
        }
    }

    public static bool ReLoadCurrentLevel()
    {
        LevelLoader.TryLoad(Application.loadedLevel);
        return true;
    }

    public void StartBattle() //временно public
    {
        // Needs a battle scene, where Awake or OnLevelWasLoaded has created
        // SceneSpawnSystemManager; the battle is also unpaused before listeners hear of the start.
        SceneSpawnSystemManager.CurrentSpawnSystem.StartWaveProgramm();
        PauseManager.IsPaused = false;

        if (OnBattleStartEvent != null)
            OnBattleStartEvent();
    }

    public static BattleManager BattleManager
    {
        get
        {
            // Goes through Instance, so a read may find or create the manager.
            return Instance.battleManager;
        }
    }

    static bool isApplicationQuit;
    void Awake()
    {
        // Keeps this object across scene loads; per-scene setup is redone in OnLevelWasLoaded.
        DontDestroyOnLoad(gameObject);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        instance = this;

        UIManager = new UIManager();

        // Only battle scenes get content detection, a BattleManager and spawning.
        if (CurrentTypeLevel == TypeLevel.battle)
        {
            NewContentDetector = new NewContentDetector();
            NewContentDetector.Reinit();

            InitBattleManager();

            SceneSpawnSystemManager = new SpawnSystemManager();
            SceneSpawnSystemManager.ReactivateSpawnSystem();
        }

        UIManager.InitLevel();
    }

    static ApplicationManager InstatiateApplicationManager()
    {
        if (!isApplicationQuit)
        {
            // AddComponent runs Awake at once, which also assigns instance.
            instance = new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
            return instance;
        }
        else
        {
            // After OnApplicationQuit no new manager is created and callers get null.
            return null;
        }
    }

    void InitBattleManager()
    {
        battleManager = new GameObject("BattleManager").AddComponent<BattleManager>();
    }

    void OnLevelWasLoaded()
    {
        if (CurrentTypeLevel == TypeLevel.battle)
        {
            if (NewContentDetector == null)
            {
                NewContentDetector = new NewContentDetector();
            }
            NewContentDetector.Reinit();

            // A new BattleManager GameObject is made on every battle load, while the detector and
            // spawn manager are reused once created.
            InitBattleManager();

            if (SceneSpawnSystemManager == null)
            {
                SceneSpawnSystemManager = new SpawnSystemManager();
            }
            SceneSpawnSystemManager.ReactivateSpawnSystem();
        }
        UIManager.InitLevel();
    }

    public static ApplicationManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            // Falls back to a scene search, then to creating a new object.
            instance = FindObjectOfType<ApplicationManager>();
            if (instance != null)
                return instance;

            return InstatiateApplicationManager();
        }
    }

    void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    public static TypeLevel GetLevelType(int number)
    {
        // Any index not listed here, including 3 to 14, counts as a battle scene.
        switch (number)
        {
            case 0:
                return TypeLevel.others;
            case 1:
                return TypeLevel.mainMenu;
            case 2:
                return TypeLevel.infiniteLevelMap;
            case 15:
                return TypeLevel.standartLevelMap;

            default:
                return TypeLevel.battle;
        }
    }

}
