/*
 * Maps lookup keys (level names, component types, integer ids and enum values) to
 * Resources-relative asset paths, and wraps Resources.Load and Object.Instantiate around those
 * tables. For an unknown key, each public loader logs an error and returns null or an empty
 * string. Otherwise it passes the path to Resources.Load, either directly or through the shared
 * Instantiate<T> and LoadPrefab<T> helpers. The tables are static readonly fields built when the
 * class is first used, and nothing here changes them afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// static источник инфы для загрузки префабов
/// </summary>
public static class ResourceLoader
{
    /// <summary>
    /// Header prefab paths exposed as public constants for callers to load themselves; nothing in
    /// this class reads them.
    /// </summary>
    public const string MonsterHeaderPrefabPath = "Monsters/Header/MobHeader";
    public const string TowerHeaderPrefabPath = "Towers/Header/TowerHeader";

    /// <summary>
    /// Scene names whose positions index the four spawn-system arrays, so this list and those
    /// arrays must keep the same order. GetSpawnPath matches names exactly, including case.
    /// </summary>
    public static readonly List<string> LevelNames = new List<string>
    {
        "1 pulmonary" ,"2 renal","3 Adrenal","4 brain"
    ,"5 Stomach","6 GallBladder","7 Pancreas","8 Intestin",
        "9 Liver","10 SpLeen","11 Eye","12 heart"
    };

    /// <summary>
    /// Easy spawn prefab paths, one per level in LevelNames order; GetSpawnPath picks this array
    /// for LvlState.easy.
    /// </summary>
    private static readonly string[] EasySpawnSystems = new string[] 
    {
        "balance/1 Level/1 Easy spawn system",
        "balance/2 Level/2 Easy spawn system",
        "balance/3 Level/3 Easy spawn system",
        "balance/4 Level/4 Easy spawn system",
        "balance/5 Level/5 Easy spawn system",
        "balance/6 Level/6 Easy spawn system",
        "balance/7 Level/7 Easy spawn system",
        "balance/8 Level/8 Easy spawn system",
        "balance/9 Level/9 Easy spawn system",
        "balance/10 Level/10 Easy spawn system",
        "balance/11 Level/11 Easy spawn system",
        "balance/12 Level/12 Easy spawn system"
    };

    /// <summary>
    /// Paths chosen for LvlState.medium, with the same twelve-entry layout as EasySpawnSystems.
    /// </summary>
    private static readonly string[] NormalSpawnSystems = new string[] 
    {
        "balance/1 Level/1 Normal spawn system",
        "balance/2 Level/2 Normal spawn system",
        "balance/3 Level/3 Normal spawn system",
        "balance/4 Level/4 Normal spawn system",
        "balance/5 Level/5 Normal spawn system",
        "balance/6 Level/6 Normal spawn system",
        "balance/7 Level/7 Normal spawn system",
        "balance/8 Level/8 Normal spawn system",
        "balance/9 Level/9 Normal spawn system",
        "balance/10 Level/10 Normal spawn system",
        "balance/11 Level/11 Normal spawn system",
        "balance/12 Level/12 Normal spawn system"
    };

    /// <summary>
    /// Paths chosen for LvlState.hard, with the same twelve-entry layout.
    /// </summary>
    private static readonly string[] HardSpawnSystems = new string[] 
    {
        "balance/1 Level/1 Hard spawn system",
        "balance/2 Level/2 Hard spawn system",
        "balance/3 Level/3 Hard spawn system",
        "balance/4 Level/4 Hard spawn system",
        "balance/5 Level/5 Hard spawn system",
        "balance/6 Level/6 Hard spawn system",
        "balance/7 Level/7 Hard spawn system",
        "balance/8 Level/8 Hard spawn system",
        "balance/9 Level/9 Hard spawn system",
        "balance/10 Level/10 Hard spawn system",
        "balance/11 Level/11 Hard spawn system",
        "balance/12 Level/12 Hard spawn system"
    };

    /// <summary>
    /// Paths chosen for LvlState.infinite, with the same twelve-entry layout.
    /// </summary>
    private static readonly string[] InfinitySpawnSystems = new string[] 
    {
        "balance/1 Level/1 Infinity spawn system",
        "balance/2 Level/2 Infinity spawn system",
        "balance/3 Level/3 Infinity spawn system",
        "balance/4 Level/4 Infinity spawn system",
        "balance/5 Level/5 Infinity spawn system",
        "balance/6 Level/6 Infinity spawn system",
        "balance/7 Level/7 Infinity spawn system",
        "balance/8 Level/8 Infinity spawn system",
        "balance/9 Level/9 Infinity spawn system",
        "balance/10 Level/10 Infinity spawn system",
        "balance/11 Level/11 Infinity spawn system",
        "balance/12 Level/12 Infinity spawn system"
    };

    /// <summary>
    /// Window prefab paths keyed by the exact component type the prefab carries.
    /// InstantiateWindows&lt;T&gt; looks up typeof(T), so a subclass or base type of a listed type
    /// is not found. Adding a window needs an entry here and that component on the prefab's root
    /// object, because Instantiate&lt;T&gt; reads it with GetComponent.
    /// </summary>
    private static readonly Dictionary<Type, string> Windows = new Dictionary<Type, string>
    {
        {typeof(UIBattleInterface) ,"uiprefabs/UIBattleInterface"},
        {typeof(UIShop),"uiprefabs/UIShop"},
        {typeof(UiWiki),"uiprefabs/UIWiki"},
        {typeof(UIPauseWindow),"uiprefabs/UIPauseWindow"},
        {typeof(UIBuyConfirmWindow),"uiprefabs/BuyConfirmWindow"},
        {typeof(UIAddImunitsWindow),"uiprefabs/AddImmunitsWindow"},
        {typeof(UILevelLoader),"uiprefabs/UILevelLoader"},
        {typeof(UI_LevelLoader),"uiprefabs/UI_SimpleLevelLoad"},
        {typeof(UIMainMenu),"uiprefabs/UIMenu"},
        {typeof(UIAboutWindow),"uiprefabs/UIAboutWindow"},
        {typeof(UIMenuOptions),"uiprefabs/UIMenuOptions"},
        {typeof(UIWindowVictory),"uiprefabs/UIWindowVictory"},
        {typeof(UIWindowFailed),"uiprefabs/UIWindowFailed"},
        {typeof(UiViralityWindow) ,"uiprefabs/UIViralityWindow"},

        {typeof(NormalModeMenuController),"uiprefabs/lvlMap/UILvlMapNormal"},
        {typeof(InfiniteModeMenuController),"uiprefabs/lvlMap/UILvlMapInfinite"},
        {typeof(LvlLoadScreenInfiniteController),"uiprefabs/lvlMap/infinityModeLoadScreen"},
        {typeof(LvlLoadScreenNormalController),"uiprefabs/lvlMap/NormalModeLoadScreen"},

        {typeof(UIWindowFailedInfinity),"uiprefabs/UIWindowFailedInfinity"},

        {typeof(BuyPodMenuMediator),"uiprefabs/PodAndTowerMenus/UIPodByuMenu"},
        {typeof(UpgradePodMenuMediator),"uiprefabs/PodAndTowerMenus/UIPodTowerMenu"},
        {typeof(SellPodMenuMediator),"uiprefabs/PodAndTowerMenus/UIPodTowerSellMenu"},
        {typeof(TowerMenuMediator),"uiprefabs/PodAndTowerMenus/UITowerDefenceSystemsMenu"},

        {typeof(UITeaching) ,"uiprefabs/UITeaching"},
    };

    /// <summary>
    /// Tower prefab paths by integer id, read by LoadTowerPrefab. Ids 0–3 name four towers whose
    /// base names repeat with a 1 variant at ids 4–7 and a 2 variant at ids 8–11, so ids k and k+4
    /// share a base name. Ids 12–14 are EnegyGenerator variants.
    /// </summary>
    private static readonly Dictionary<int, string> TowersSbi = new Dictionary<int, string>
    {
        {0 , "Towers/lazer"},
        {1 , "Towers/fire"},
        {2 , "Towers/oculus"},
        {3 , "Towers/Emi"},
        {4 , "Towers/lazer 1"},
        {5 , "Towers/fire 1"},
        {6 , "Towers/oculus_Upgrade_1"},
        {7 , "Towers/Emi 1"},
        {8 , "Towers/lazer 2"},
        {9 , "Towers/fire 2"},
        {10, "Towers/oculus_Upgrade_2"},
        {11, "Towers/Emi 2"},
        {12, "Towers/EnegyGenerator"},
        {13, "Towers/EnegyGenerator_Lvl_1"},
        {14, "Towers/EnegyGenerator_Lvl_2"}
    };

    /// <summary>
    /// Monster prefab paths by id, public so other code can read the ids; LoadMonsterPrefab reads
    /// the table too. Ids 0–8 are the regular paths and ids 9–17 are the Boss paths.
    /// </summary>
    public static readonly Dictionary<int, string> MonstersSbi = new Dictionary<int, string>
    {
        {0 ,    "Monsters/ameba"},
        {1 ,    "Monsters/shark"},
        {2 ,    "Monsters/bluemen"},
        {3 ,    "Monsters/glove"},
        {4 ,    "Monsters/usach"},
        {5 ,    "Monsters/volosach"},
        {6 ,    "Monsters/nosorog"},
        {7 ,    "Monsters/Exsploder"},
        {8 ,    "Monsters/monkey"},
        {9 ,    "Monsters/SharkBoss"},
        {10,    "Monsters/BluemenBoss"},
        {11,    "Monsters/VolosachBoss"},
        {12,    "Monsters/UsachBoss"},
        {13,    "Monsters/GloveBoss"},
        {14,    "Monsters/amebaBoss"},
        {15,    "Monsters/NosorogBoss"},
        {16,    "Monsters/ExsploderBoss"},
        {17,    "Monsters/MonkeyBoss"},
    };

    /// <summary>
    /// Spell prefab paths by id 0–3, read by LoadSpellPrefab.
    /// </summary>
    private static readonly Dictionary<int, string> SpellsSbi = new Dictionary<int, string>
    {
        {0 , "Spells/defibrilator"},
        {1 , "Spells/adrenalin(baff)"},
        {2 , "Spells/privivka"},
        {3 , "Spells/antibiotic"},
    };

    /// <summary>
    /// Material paths per Abilities value. Only these four values have entries, and nothing in this
    /// class loads them.
    /// </summary>
    public static readonly Dictionary<Abilities,string> AbilitiesMaterialPaths = new Dictionary<Abilities, string>()
    {
        {Abilities.Burning,        "AbilitiesIcons/BurningMaterial"},
        {Abilities.LowDefence,     "AbilitiesIcons/LowDefenceMaterial"},
        {Abilities.Baff,           "AbilitiesIcons/BaffMaterial"},
        {Abilities.Stun,           "AbilitiesIcons/StunMaterial"},
    };

    /// <summary>
    /// Prefab paths per DefenderObject.DefendSystem value for callers to load; this class does not
    /// read the table.
    /// </summary>
    public static readonly Dictionary<DefenderObject.DefendSystem,string> Defenders = new Dictionary<DefenderObject.DefendSystem, string>()
    {
        {DefenderObject.DefendSystem.drone,     "DefenceSystems/Drone/DefenceDrone" },
        {DefenderObject.DefendSystem.mines,      "DefenceSystems/Mines/MineSystems" },
        {DefenderObject.DefendSystem.addHp,  "DefenceSystems/AddHp/MainTowerShield" },
    };

    /// <summary>
    /// Demo monster paths for LoadDemoPrefab with ContentType.Monster; ids 0–17 match the keys of
    /// MonstersSbi.
    /// </summary>
    private static readonly Dictionary<int, string> MonstersDemo = new Dictionary<int, string>
    {
        {0 , "DemoContent/Monsters/demoMonster 0"},
        {1 , "DemoContent/Monsters/demoMonster 1"},
        {2 , "DemoContent/Monsters/demoMonster 2"},
        {3 , "DemoContent/Monsters/demoMonster 3"},
        {4 , "DemoContent/Monsters/demoMonster 4"},
        {5 , "DemoContent/Monsters/demoMonster 5"},
        {6 , "DemoContent/Monsters/demoMonster 6"},
        {7 , "DemoContent/Monsters/demoMonster 7"},
        {8 , "DemoContent/Monsters/demoMonster 8"},
        {9 , "DemoContent/Monsters/demoMonster 9"},
        {10, "DemoContent/Monsters/demoMonster 10"},
        {11, "DemoContent/Monsters/demoMonster 11"},
        {12, "DemoContent/Monsters/demoMonster 12"},
        {13, "DemoContent/Monsters/demoMonster 13"},
        {14, "DemoContent/Monsters/demoMonster 14"},
        {15, "DemoContent/Monsters/demoMonster 15"},
        {16, "DemoContent/Monsters/demoMonster 16"},
        {17, "DemoContent/Monsters/demoMonster 17"}
    };

    /// <summary>
    /// Demo tower paths for ContentType.Tower, keyed 0–14 like TowersSbi.
    /// </summary>
    private static readonly Dictionary<int, string> TowersDemo = new Dictionary<int, string>
    {
        {0 , "DemoContent/Towers/demoTower 0"},
        {1 , "DemoContent/Towers/demoTower 1"},
        {2 , "DemoContent/Towers/demoTower 2"},
        {3 , "DemoContent/Towers/demoTower 3"},
        {4 , "DemoContent/Towers/demoTower 4"},
        {5 , "DemoContent/Towers/demoTower 5"},
        {6 , "DemoContent/Towers/demoTower 6"},
        {7 , "DemoContent/Towers/demoTower 7"},
        {8 , "DemoContent/Towers/demoTower 8"},
        {9 , "DemoContent/Towers/demoTower 9"},
        {10, "DemoContent/Towers/demoTower 10"},
        {11, "DemoContent/Towers/demoTower 11"},
        {12, "DemoContent/Towers/demoTower 12"},
        {13, "DemoContent/Towers/demoTower 13"},
        {14, "DemoContent/Towers/demoTower 14"},
    };

    /// <summary>
    /// Demo spell paths for ContentType.Spell, keyed 0–3 like SpellsSbi.
    /// </summary>
    private static readonly Dictionary<int, string> SpellsDemo = new Dictionary<int, string>
    {
        {0 , "DemoContent/Spells/demoSpell 0"},
        {1 , "DemoContent/Spells/demoSpell 1"},
        {2 , "DemoContent/Spells/demoSpell 2"},
        {3 , "DemoContent/Spells/demoSpell 3"}
    };

    /// <summary>
    /// Demo defender paths for ContentType.Defender; keys 7 and 8 resolve to the same asset as key
    /// 6.
    /// </summary>
    private static readonly Dictionary<int, string> DefendersDemo = new Dictionary<int, string>
    {
        {0 , "DemoContent/Defenders/demoDefender 0"},
        {1 , "DemoContent/Defenders/demoDefender 1"},
        {2 , "DemoContent/Defenders/demoDefender 2"},
        {3 , "DemoContent/Defenders/demoDefender 3"},
        {4 , "DemoContent/Defenders/demoDefender 4"},
        {5 , "DemoContent/Defenders/demoDefender 5"},
        {6 , "DemoContent/Defenders/demoDefender 6"},
        {7 , "DemoContent/Defenders/demoDefender 6"},
        {8 , "DemoContent/Defenders/demoDefender 6"}
    };

    /// <summary>
    /// Holds the single red-button path that LoadDemoRedButtonPrefab reads by key 0.
    /// </summary>
    private static readonly Dictionary<int, string> OthersDemo = new Dictionary<int, string>
    {
        {0 , "DemoContent/Others/RedButtonRenderPrefab"}
    };

    /// <summary>
    /// Ordered sprite path lists per tutorial id: ids 0 and 1 have four steps and id 2 has seven.
    /// Nothing in this class loads them.
    /// </summary>
    public static readonly Dictionary<int, string[]> TutorialSprites = new Dictionary<int, string[]>
    {
        {0 , new string[]{
                "TutorialSprites/PodEndTower/1_IS",
                "TutorialSprites/PodEndTower/2_IS",
                "TutorialSprites/PodEndTower/3_IS",
                "TutorialSprites/PodEndTower/4_IS"
            }
        },
        {1 , new string[]{
                "TutorialSprites/Wiki/1_wiki",
                "TutorialSprites/Wiki/2_wiki",
                "TutorialSprites/Wiki/3_wiki",
                "TutorialSprites/Wiki/4_wiki"
            }
        },
        {2 , new string[]{
                "TutorialSprites/UseFirstSpell/1_SK",
                "TutorialSprites/UseFirstSpell/2_SK",
                "TutorialSprites/UseFirstSpell/3_SK",
                "TutorialSprites/UseFirstSpell/4_SK",
                "TutorialSprites/UseFirstSpell/5_SK",
                "TutorialSprites/UseFirstSpell/6_SK",
                "TutorialSprites/UseFirstSpell/7_SK"
            }
        }
    };

    /// <summary>
    /// Banner sprite paths kept in this listed order, not in the order of the numbers in their file
    /// names, so any index into the array gets this order.
    /// </summary>
    public static readonly string[] ViralityBannerSprites = new string[]{
                "Virality promo banners/promo_banner_009",
                "Virality promo banners/promo_banner_010",
                "Virality promo banners/promo_banner_001",
                "Virality promo banners/promo_banner_007",
                "Virality promo banners/promo_banner_006",
                "Virality promo banners/promo_banner_005",
                "Virality promo banners/promo_banner_012",
                "Virality promo banners/promo_banner_004",
                "Virality promo banners/promo_banner_008",
                "Virality promo banners/promo_banner_011",
                "Virality promo banners/promo_banner_002"};

    /// <summary>
    /// Data prefab paths keyed by component type. The table is shared by
    /// InstantiateDataPrefab&lt;T&gt;, which makes a scene copy, and LoadDataPrefab&lt;T&gt;, which
    /// reads the asset itself.
    /// </summary>
    public static readonly Dictionary<Type, string> DataPrefabs = new Dictionary<Type, string>
    {
        {typeof(StaticBaseInformation), "StaticData/base information"},
        {typeof(LevelSaver) ,"StaticData/LevelSaver"},
        {typeof(UITranslate),"StaticData/UITranslate"},
        {typeof(AudioData), "StaticData/AudioData"},
        {typeof(LevelLoader), "StaticData/LevelLoader"}        
    };

    /// <summary>
    /// Debug tool prefab paths by component type, read by InstantiateTestObjects&lt;T&gt;.
    /// </summary>
    public static readonly Dictionary<Type, string> TestObjects = new Dictionary<Type, string>
    {
        {typeof(TestConsole), "testObjects/TesterConsole"},
        {typeof(Reporter) ,"testObjects/Reporter"}
    };

    /// <summary>
    /// возвращает путь к системе спавна для уровня с именем lvlName и мода state
    /// </summary>
    public static string GetSpawnPath(string lvlName, LvlState state)
    {
        // An unknown name logs an error and returns string.Empty, which SpawnSystemManager checks
        // for before it loads anything.
        if (!LevelNames.Contains(lvlName))
        {
            Debug.LogError("GetSpawnPath. unknow level name " + lvlName);
            return string.Empty;
        }

        // The position in LevelNames selects the entry: "3 Adrenal" is at index 2, so with
        // LvlState.hard the result is "balance/3 Level/3 Hard spawn system". Twelve names fit in a
        // byte.
        byte lvlIndex = (byte)LevelNames.IndexOf(lvlName);

        switch (state)
        {
            case LvlState.easy:
                return EasySpawnSystems[lvlIndex];
            case LvlState.medium:
                return NormalSpawnSystems[lvlIndex];
            case LvlState.hard:
                return HardSpawnSystems[lvlIndex];
            case LvlState.infinite:
                return InfinitySpawnSystems[lvlIndex];
        }

        // Reached only for a LvlState value with no case above, after the level name was already
        // found valid.
        Debug.LogError("GetSpawnPath. unknow LvlState " + state);
        return string.Empty;
    }

    /// <summary>
    /// ResourceLoader.InstantiateWindows(); возвращает для типа UIMainMenu префаб основного меню
    /// </summary>
    public static T InstantiateWindows<T>() where T : Component
    {
        // Example: InstantiateWindows<UIPauseWindow>() loads "uiprefabs/UIPauseWindow", clones it
        // into the scene and returns the clone's UIPauseWindow component.
        Type demandType = typeof(T);
        if (Windows.ContainsKey(demandType))
        {
            return Instantiate<T>(Windows[demandType]);
        }
        // An unlisted type logs an error and returns null without loading or instantiating
        // anything.
        Debug.LogError("unknow type " + demandType);
        return null;
    }
    /// <summary>
    /// требуемый префаб для ресурса с sbi из папки Towers
    /// </summary>
    public static GameObject LoadTowerPrefab(int sbi)
    {
        // An unknown id logs an error and returns null. A listed id can still yield null when
        // Resources.Load finds no asset or the asset is not a GameObject, since no further check
        // follows.
        if (!TowersSbi.ContainsKey(sbi))
        {
            Debug.LogError("unknow sbi " + sbi);
            return null;
        }
        // Returns the prefab asset, not a scene instance; callers instantiate it themselves.
        return Resources.Load(TowersSbi[sbi]) as GameObject;
    }

    /// <summary>
    /// возвращает требуемый префаб для ресурса с sbi из папки Monsters
    /// </summary>
    public static GameObject LoadMonsterPrefab(int sbi)
    {
        // Same checks as LoadTowerPrefab, against MonstersSbi.
        if (!MonstersSbi.ContainsKey(sbi))
        {
            Debug.LogError("unknow sbi " + sbi);
            return null;
        }
        return Resources.Load(MonstersSbi[sbi]) as GameObject;
    }

    /// <summary>
    /// требуемый префаб для ресурса с sbi из папки Spells
    /// </summary>
    public static GameObject LoadSpellPrefab(int sbi)
    {
        // Same checks as LoadTowerPrefab, against SpellsSbi.
        if (!SpellsSbi.ContainsKey(sbi))
        {
            Debug.LogError("unknow sbi " + sbi);
            return null;
        }
        return Resources.Load(SpellsSbi[sbi]) as GameObject;
    }

    /// <summary>
    /// возвращает демо prefab по данному типу и индексу 
    /// </summary>
    public static GameObject LoadDemoPrefab(ContentType type, int index)
    {
        //нужно выбрать сатик. дату контента
        Dictionary<int, string> goDict;
        // The content type only chooses a demo table; the index lookup after the switch is shared
        // by all four tables.
        switch (type)
        {
            case ContentType.Monster:
                goDict = MonstersDemo;
                break;
            case ContentType.Tower:
                goDict = TowersDemo;
                break;
            case ContentType.Spell:
                goDict = SpellsDemo;
                break;
            case ContentType.Defender:
                goDict = DefendersDemo;
                break;
            // Any other ContentType value logs an error and returns null before any index is
            // checked.
            default:
                Debug.LogError("unknow content type " + type);
                return null;
        }

        // A valid type with an index missing from its table logs both the type and the index;
        // ContentType.Spell with index 4 lands here.
        if (goDict.ContainsKey(index))
            return Resources.Load(goDict[index]) as GameObject;

        Debug.LogError(type + " unknow resource index " + index);
        return null;
    }

    /// <summary>
    /// возвращает демо префаб красной кнопки
    /// </summary>
    public static GameObject LoadDemoRedButtonPrefab()
    {
        // Indexes the table directly without ContainsKey, so it relies on key 0 being present.
        return Resources.Load(OthersDemo[0]) as GameObject;
    }

    /// <summary>
    /// ResourceLoader.InstantiateDataPrefab(); возвращает для типа StaticBaseInformation префаб с данными
    /// </summary>
    public static T InstantiateDataPrefab<T>() where T : Component
    {
        // Makes a new scene instance of the data prefab on each call.
        Type demandType = typeof(T);
        if (DataPrefabs.ContainsKey(demandType))
            return Instantiate<T>(DataPrefabs[demandType]);
        Debug.LogError("unknow type " + demandType);
        return null;
    }

    /// <summary>
    /// ResourceLoader.LoadDataPrefab(); возвращает для типа StaticBaseInformation префаб с данными
    /// </summary>
    public static T LoadDataPrefab<T>() where T : Component
    {
        // Returns the component on the loaded asset itself, so no object is created in the scene.
        Type demandType = typeof(T);
        if (DataPrefabs.ContainsKey(demandType))
            return LoadPrefab<T>(DataPrefabs[demandType]);
        Debug.LogError("unknow type " + demandType);
        return null;
    }

    public static T InstantiateTestObjects<T>() where T : Component
    {
        // Same lookup and failure handling as InstantiateWindows<T>, over TestObjects.
        Type demandType = typeof(T);
        if (TestObjects.ContainsKey(demandType))
            return Instantiate<T>(TestObjects[demandType]);
        Debug.LogError("unknow type " + demandType);
        return null;
    }

    /// <summary>
    /// базовый метод загрузки
    /// </summary>
    public static T Instantiate<T>(string path) where T : Component
    {
        // Resources.Load yields null for a missing path, and the as cast yields null for an asset
        // that is not a GameObject. This check catches both and logs the path.
        GameObject go = Resources.Load(path) as GameObject;
        if (go == null)
        {
            Debug.LogError("prefab is null " + path);
            return null;
        }
        // The clone is a full GameObject; T is read only from its root with GetComponent, not from
        // its children.
        GameObject inst = UnityEngine.Object.Instantiate(go) as GameObject;
        return inst.GetComponent<T>();
    }

    /// <summary>
    /// загружает префаб
    /// </summary>
    public static T LoadPrefab<T>(string path) where T : Component
    {
        // Unlike Instantiate<T>, this leaves the scene untouched and returns T from the root
        // object of the prefab asset.
        GameObject go = Resources.Load(path) as GameObject;
        if (go == null)
        {
            Debug.LogError("prefab is null " + path);
            return null;
        }
        return go.GetComponent<T>();
    }
}
