/*
 * Keeps the player's persistent data in PlayerPrefs: a money balance, level progress, and
 * per-index flags for monsters, towers and spells already shown. Awake loads the money into a
 * ProtectedParameter and rebuilds the three 30-entry flag arrays from which keys exist. Setters
 * write through to PlayerPrefs at once. ChangeDonateMoney animates a money change over time on the
 * instance found by i. ProtectedParameter stores a value together with an MD5 hash of its text,
 * and it quits the application when a read or write finds that the two no longer match.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Profile : MonoBehaviour
{
    public static Profile thisComponent;
    public static Profile i
    {
        get
        {
            // Lookup on first use, also used by ChangeDonateMoney to host its coroutine. With no
            // Profile in the scene it returns null.
            if (thisComponent == null)
            {
                thisComponent = FindObjectOfType<Profile>();
            }
            return thisComponent;
        }
        set { thisComponent = value; }
    }

    /// <summary>
    /// Текущее количество денег у игрока.
    /// </summary>
    public static int donateMoney
    {
        // Rounds up, so a fractional balance such as 10.2 during an animated change reads as 11.
        get { return Mathf.CeilToInt( _donateMoney.Value); }

        set
        {  
            // Assigning the current amount does nothing: there is no save and no event.
            if (_donateMoney.Value == value) return;

            float oldMoney = _donateMoney.Value;
            _donateMoney.Value = value;

            // E_UpImmunite fires only on increases. E_ChangeImmunite fires on any change, after
            // the save.
            if ((   value > oldMoney) && (E_UpImmunite != null)) E_UpImmunite();

            PlayerPrefs.SetInt(keyDonateMoney, Mathf.CeilToInt( _donateMoney.Value));

            if (E_ChangeImmunite != null)
                E_ChangeImmunite();
        }
    }
    private static ProtectedParameter<float> _donateMoney = new ProtectedParameter<float>(0);

    public static event Action E_ChangeImmunite;
    public static event Action E_UpImmunite;

    /// <summary>
    /// Текущий прогресс игрока.
    /// </summary>

    public static int levelProgress
    {
        get
        {
            // Reads PlayerPrefs on every access, and a missing key is created with 0.
            if (PlayerPrefs.HasKey(keyLevelProgress))
            {
                return PlayerPrefs.GetInt(keyLevelProgress);
            }
            else
            {
                PlayerPrefs.SetInt(keyLevelProgress, 0);
                return 0;
            }
        }
        set
        {
            // _levelProgress only mirrors the last value set; the getter never reads it.
            _levelProgress = value;
            PlayerPrefs.SetInt(keyLevelProgress, _levelProgress);
        }
    }
    private static int _levelProgress = 0;

    /// <summary>
    /// Indexed by position in the StaticBaseInformation lists. An index of 30 or more throws
    /// IndexOutOfRangeException in the Set and Test methods.
    /// </summary>
    private static bool[] openContentMonsters = new bool[30];
    private static bool[] openContentTowers = new bool[30];
    private static bool[] openContentSpells = new bool[30];

    public GameObject window;

    private void Awake()
    {
        if (PlayerPrefs.HasKey(keyDonateMoney))
        {
            // The balance is stored as an int, so a loaded balance is always whole.
            _donateMoney.Value = PlayerPrefs.GetInt(keyDonateMoney);
        }
        else
        {
            PlayerPrefs.SetInt(keyDonateMoney, 0);
        }

        LoadOpenContent();
    }

    [ContextMenu("ResetAllProfile")]
    public void ResetAllData()
    {
        // DeleteAll leaves the in-memory flag arrays as they are. If the balance is already 0, the
        // setter returns early and writes no key.
        PlayerPrefs.DeleteAll();
        donateMoney = 0;
    }

    public void ResetDataShowContent()
    {
        // Deletes only the stored keys for indices 0 to 29. The flag arrays keep their values
        // until LoadOpenContent runs again in Awake.
        for (int i = 0; i < 30; i++)
        {
            if (PlayerPrefs.HasKey(keyCM + i.ToString()))
                PlayerPrefs.DeleteKey(keyCM + i.ToString());
            if (PlayerPrefs.HasKey(keyCT + i.ToString()))
                PlayerPrefs.DeleteKey(keyCT + i.ToString());
            if (PlayerPrefs.HasKey(keyCS + i.ToString()))
                PlayerPrefs.DeleteKey(keyCS + i.ToString());
        }
    }
    public void ResetDataShowMonster()
    {
        for (int i = 0; i < 30; i++)
        {
            if (PlayerPrefs.HasKey(keyCM + i.ToString()))
                PlayerPrefs.DeleteKey(keyCM + i.ToString());
        }
    }
    public void ResetDataShowTower()
    {
        for (int i = 0; i < 30; i++)
        {
            if (PlayerPrefs.HasKey(keyCT + i.ToString()))
                PlayerPrefs.DeleteKey(keyCT + i.ToString());

        }
    }
    public void ResetDataShowSpell()
    {
        for (int i = 0; i < 30; i++)
        {
            if (PlayerPrefs.HasKey(keyCS + i.ToString()))
                PlayerPrefs.DeleteKey(keyCS + i.ToString());
        }
    }

    public void ResetDataDonateMoney()
    {
        donateMoney = 0;
    }


    public void ResetDataLevelProgress()
    {
        levelProgress = 2;
    }
    public void ResetDataGameSetting()
    {
        AudioData.ResetAudioOptions();
    }

    public static void SetNewOpenContentMonster(int indexContent)
    {
        // A flag counts as set when its key exists. LoadOpenContent ignores the stored value.
        PlayerPrefs.SetInt(keyCM + indexContent.ToString(), 1);
        openContentMonsters[indexContent] = true;
    }

    public static void SetNewOpenContentTower(int indexContent)
    {
        PlayerPrefs.SetInt(keyCT + indexContent.ToString(), 1);
        openContentTowers[indexContent] = true;
    }

    public static void SetNewOpenContentSpell(int indexContent)
    {
        PlayerPrefs.SetInt(keyCS + indexContent.ToString(), 1);
        openContentSpells[indexContent] = true;
    }

    public static void SetNewOpenContent(ContentType contentType, int indexContent)
    {
        switch (contentType)
        {
            case ContentType.Monster:
                SetNewOpenContentMonster(indexContent);
                break;
            case ContentType.Tower:
                SetNewOpenContentTower(indexContent);
                break;
            case ContentType.Spell:
                SetNewOpenContentSpell(indexContent);
                break;
            default:
                throw new ArgumentOutOfRangeException("contentType");
        }
    }

    public static bool TestOpenContentMonster(int indexContent)
    {
        return openContentMonsters[indexContent];
    }
    public static bool TestOpenContentTowers(int indexContent)
    {
        return openContentTowers[indexContent];
    }
    public static bool TestOpenContentSpells(int indexContent)
    {
        return openContentSpells[indexContent];
    }

    public static void OpenAllMonster()
    {
        // Loops over the whole static list, so a list longer than 30 throws at index 30.
        for (int i = 0; i < StaticBaseInformation.instance.monsters.Count; i++)
        {
            SetNewOpenContentMonster(i);
        }
    }
    public static void OpenAllTower()
    {
        for (int i = 0; i < StaticBaseInformation.instance.towers.Count; i++)
        {
            SetNewOpenContentTower(i);
        }
    }
    public static void OpenAllSpell()
    {
        for (int i = 0; i < StaticBaseInformation.instance.spells.Count; i++)
        {
            SetNewOpenContentSpell(i);
        }
    }

    public static void OpenAllContent()
    {
        OpenAllMonster();
        OpenAllTower();
        OpenAllSpell();
    }

    void LoadOpenContent()
    {
        // Rebuilt from which keys exist: a stored "openContentTower3" key marks tower index 3 as
        // shown.
        openContentMonsters = new bool[30];
        for (int i = 0; i < openContentMonsters.Length; i++)
        {
            openContentMonsters[i] = PlayerPrefs.HasKey(keyCM + i.ToString());
        }

        openContentTowers = new bool[30];
        for (int i = 0; i < openContentTowers.Length; i++)
        {
            openContentTowers[i] = PlayerPrefs.HasKey(keyCT + i.ToString());
        }

        openContentSpells = new bool[30];
        for (int i = 0; i < openContentSpells.Length; i++)
        {
            openContentSpells[i] = PlayerPrefs.HasKey(keyCS + i.ToString());
        }
    }

    public static void ChangeDonateMoney(int count, float timeProgramm = 2)
    {
        // The coroutine runs on the Profile instance, so a Profile must be in the scene, and the
        // animation stops if that object is destroyed.
        i.StartCoroutine(ProgrammChangeDonateMoney(count, timeProgramm));
    }

    public static IEnumerator ProgrammChangeDonateMoney(int count, float timeProgramm = 2)
    {
        var timeStartProgramm = Time.unscaledTime;
        float mix = 0;
        float summCountMoney = 0;
        // Adds each frame's share of count, measured in unscaled time so it runs while the game is
        // paused. For count 100 over 2 s with 0.02 s frames, each frame adds 1.
        while (mix < 1)
        {
            mix = (Time.unscaledTime - timeStartProgramm)/timeProgramm;

            // Writes the field directly, which skips the property's events and leaves the save
            // until the end.
            _donateMoney.Value += Time.unscaledDeltaTime/timeProgramm*count;
            summCountMoney += Time.unscaledDeltaTime/timeProgramm*count;
            yield return new WaitForEndOfFrame();
        }

        // Replaces the summed frame steps with the exact count, so the net change is count even
        // when the last frame overshoots.
        _donateMoney.Value -= summCountMoney;
        _donateMoney.Value += count;

        // Rounds to the nearest whole, so float error in the sums does not lose a coin.
        PlayerPrefs.SetInt(keyDonateMoney,Mathf.RoundToInt(_donateMoney.Value));
    }
        

        const string keyDonateMoney = "DonateMoney";
    const string keyLevelProgress = "LevelProgress";

    const string keyCM = "openContentMonster";
    const string keyCT = "openContentTower";
    const string keyCS = "openContentSpell";
}

public class ProtectedParameter<T> where T: struct
{
    public ProtectedParameter(T val)
    {
        _encriptor = System.Security.Cryptography.MD5.Create();
        _key = new Guid().ToString();
        _value = val;
        // The initial value is hashed so that the first read passes its check.
        _encVal = EncValue(_value.ToString());
    }

    public T Value
    {
        get
        {
            CheckValue();
            return _value;
        }
        set
        {
            // Checks before overwriting, so an old value that no longer matches its hash quits the
            // application even on assignment.
            CheckValue();
            _value = value;
            _encVal = EncValue(_value.ToString());
        }
    }

    
    void CheckValue()
    {
        // Compares the stored hash with a fresh hash of the current value's text. Any mismatch
        // quits the application.
        if(_encVal != EncValue(_value.ToString()))
            Application.Quit();
    }


    string EncValue(string input)
    {
        input += _key;
        var hash = _encriptor.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
        // Each hash byte becomes two lowercase hex digits, which gives a 32-character string.
        return string.Concat(hash.Select(b => b.ToString("x2")).ToArray());
    }

    readonly System.Security.Cryptography.MD5 _encriptor;
    readonly string _key;

    string _encVal;
    T _value;
}
