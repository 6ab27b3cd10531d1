/*
 * Keeps per-level progress and best results as a static list of LevelInfo and stores it as an XML
 * array in PlayerPrefs. The first instance to reach Awake becomes the static i and survives scene
 * loads. It then loads the list from the stored XML or, when none exists, from the inspector
 * defaults via ClearAll. Each mutator checks the index against twelve levels and that i exists,
 * changes Levels, then writes the whole list back with Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;


public class LevelSaver : MonoBehaviour
{
    static readonly byte levelCount = 12;
    readonly string PrefsName = "levels";

    public static LevelSaver i
    {
        get; private set;
    }

    #region SETTINGS
    // DEFAULT SETTINGS
    [SerializeField] LvlState[] defaultProgress;
    #endregion SETTINGS

    #region LOADING or SAVING
    public static List<LevelInfo> Levels
    {
        get; private set;
    }

    public static LevelInfo currentLevel
    {
        // Indexes by the current battle level cast to byte, with no range check, unlike Get.
        get { return Levels[(byte)ApplicationManager.CurrentPlayingBattleLvl]; }
    }

    public static LevelInfo Get(byte level)
    {
        // An out-of-range level or a missing instance logs and returns a fresh LevelInfo, so
        // callers read zero frags, waves and time instead of getting an exception.
        if (i == null || level >= levelCount)
        {
            Debug.LogError("error");

            return new LevelInfo();

        }

        return Levels[level];
    }

    public static void Set(byte level, LvlState progress)
    {
        if (i == null || level >= levelCount)
        {
            Debug.LogError("error");
            return;
        }

        Levels[level].progress = progress;
        i.Save();
    }

    /// <summary>
    /// Устанавливает доступным для игры следующей состояние уровня, если оно не закрыто
    /// </summary>
    public static void SetNext(byte level, LvlState currentLvlState)
    {
        if (i == null || level >= levelCount)
        {
            Debug.LogError("error");
            return;
        }

        Levels[level].OpenNextLvlState(currentLvlState);
        i.Save();
    }

    /// <summary>
    /// Устанавливает информацию о выигрыше в беск. игре
    /// </summary>
    /// <param name="level">Номер уровня</param>
    /// <param name="time">Время окончания</param>
    /// <param name="frags">Количество очков</param>
    /// <param name="waves">Количество пройденых волн</param>
    public static void SetInfinite(byte level, TimeSpan time, int frags, int waves)
    {
        if (i == null || level >= levelCount)
        {
            Debug.LogError("error");
            return;
        }

        // Replaces the whole entry, so the level's progress becomes infinite whatever it was
        // before.
        Levels[level] = new LevelInfo(time, frags, waves, LvlState.infinite);
        i.Save();
    }

    /// <summary>
    /// Перезаписывает уровни установка настроек по умолчанию
    /// </summary>
    public static void ClearAll()
    {
        // Rebuilds exactly twelve entries; with three defaults, indices 0 to 2 take them and 3 to
        // 11 get new LevelInfo().
        Levels = new List<LevelInfo>();
        for (byte a = 0; a < levelCount; a++)
        {
            if (i.defaultProgress.Length > a)
            {
                Levels.Add(new LevelInfo { progress = i.defaultProgress[a] });
            }
            else
            {
                Levels.Add(new LevelInfo());
            }
        }

        i.Save();
    }

    /// <summary>
    /// Изменяет прогресс всех уровней на Открытый
    /// </summary>
    public static void OpenAllLevels()
    {
        foreach (LevelInfo lvl in Levels)
        {
            lvl.progress = LvlState.infinite;
        }

        i.Save();
    }

    [ContextMenu("load")]
    void Load()
    {
        // A missing key means nothing was saved yet: defaults are built and saved at once.
        if (!PlayerPrefs.HasKey(PrefsName))
        {
            ClearAll();
            return;
        }

        string xmlString = PlayerPrefs.GetString(PrefsName);
        XmlLevelInfo[] saveResult = new XmlLevelInfo[0];

        XmlSerializer xmlFormatter = new XmlSerializer(typeof(XmlLevelInfo[]));

        TextReader reader = new StringReader(xmlString);
        saveResult = xmlFormatter.Deserialize(reader) as XmlLevelInfo[];

        // The list takes as many entries as the stored XML holds.
        Levels = new List<LevelInfo>();
        for (int i = 0; i < saveResult.Length; i++)
        {
            Levels.Add(new LevelInfo(saveResult[i]));
        }
    }

    void Save()
    {
        XmlSerializer xmlFormatter = new XmlSerializer(typeof(XmlLevelInfo[]));
        StringWriter writer = new StringWriter();

        // Each entry is converted to XmlLevelInfo because LevelInfo keeps its results in private
        // fields, which XmlSerializer does not write.
        XmlLevelInfo[] saveInfo = new XmlLevelInfo[Levels.Count];
        for (int i = 0; i < saveInfo.Length; i++)
        {
            saveInfo[i] = new XmlLevelInfo(Levels[i]);
        }

        xmlFormatter.Serialize(writer, saveInfo);
        PlayerPrefs.SetString(PrefsName, writer.ToString());
    }

    [ContextMenu("clear")]
    void Clear()
    {
        // Outside play mode Awake has not run, so i is set here before ClearAll, which reads
        // i.defaultProgress and calls i.Save.
        if (!Application.isPlaying)
            LevelSaver.i = this;

        ClearAll();
    }
    #endregion LOADING or SAVING

    void Awake()
    {
        // A duplicate removes only its own component and skips Load, leaving the existing list
        // untouched.
        if (i == null)
        {
            i = this;
            DontDestroyOnLoad(this);
        }
        else if (i != this)
        {
            Debug.LogWarning("LevelSaver duplicate " + Application.loadedLevelName);
            Destroy(this);
            return;
        }

        Load();
    }
}
