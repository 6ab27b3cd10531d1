/*
 * Keeps one persistent instance that holds a DataLanguage for each Language value. Static helpers
 * read strings of the current language from it, logging an error and returning an empty result
 * when the instance is missing or the lookup throws. The current language is taken from the system
 * language in Awake. LanguageChanged fires when the language changes and, with UpdateOnStart set,
 * also at Start and after each scene load, so listeners can translate again.
 */
using UnityEngine;
using System;
/*
Русский
Английский
Немецкий
Французский
Португальский
Китайский
Японский
Корейский
Испанский
 */
public class UITranslate : MonoBehaviour
{
    public DataLanguage[] dataLanguage;

    public static event System.Action LanguageChanged;

    [Space(10)]
    private static Language _language;

    public bool UpdateOnStart;

    public static UITranslate i { get; private set; }

	/// <summary>
	/// Indexes by the enum's numeric value, so dataLanguage must be in the same order as Language.
	/// </summary>
	public DataLanguage this[Language lang]
	{
		get { return dataLanguage[(int)lang]; }
	}
	public DataLanguage currLanguage
    {
		get { return this[Language]; }
    }

    public static string[] TranslateGroup(TranslateType type)
    {
        try
        {
            if(i!=null)
                return i.currLanguage[type];
           Debug.LogError("UITranslate not found");
        }
        catch 
        {
			Debug.LogError("UI group Translate error " + type);
        }
        return new string[0];
    }
    public static string Translate(int id,TranslateType type = TranslateType.Others)
    {
		try
		{
            if (i != null)
				return i.currLanguage[type, id];
			Debug.LogError("UITranslate not found");
		}
		catch
		{
			Debug.LogError("UITranslate error "+type+" "+id);
		}
        return String.Empty;
    }
    public static string TranslateEnum<T>(byte index)
    {
        try
        {
            if (i != null)
                return i.currLanguage.GetEnum<T>(index);
            Debug.LogError("UITranslate not found");
        }
        catch 
        {
            Debug.LogError("UITranslate error " + (typeof(T)) + " " + index);
        }
        return String.Empty;
    }

    /// <summary>
    /// The first instance is kept across scenes and sets the language; any later instance is
    /// destroyed.
    /// </summary>
    void Awake()
    {
        if (i == null)
        {
            i = this;
            DontDestroyOnLoad(this);
            Language = GetSystemLanguage();
        }
        else if (i != this)
        {
            Debug.LogWarning("UITranslate duplicate " + Application.loadedLevelName);
            Destroy(gameObject);
            return;
        }
    }
  
    void OnLevelWasLoaded()
    {
        if (UpdateOnStart && LanguageChanged != null)
        {
            LanguageChanged();
        }
    }
    void Start()
    {
        if (UpdateOnStart && LanguageChanged != null)
        {
            LanguageChanged();
        }
    }

    /// <summary>
    /// Raises LanguageChanged only when the value differs. The field starts at the enum's zero
    /// value, so a system language equal to it raises nothing in Awake.
    /// </summary>
    public static Language Language
    {
        get { return _language; }
        private set
        {
            if (value == _language)
                return;
            _language = value;
            if (LanguageChanged != null) 
                LanguageChanged();
        }
    }

    /// <summary>
    /// Portuguese maps to Portushalsky, and any language without a case falls back to English.
    /// </summary>
    Language GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                return Language.Russian;
            case SystemLanguage.German:
                return Language.German;
            case SystemLanguage.French:
                return Language.French;
            case SystemLanguage.Portuguese:
                return Language.Portushalsky;
            case SystemLanguage.Chinese:
                return Language.Chinese;
            case SystemLanguage.Japanese:
                return Language.Japanese;
            case SystemLanguage.Korean:
                return Language.Korean;
            case SystemLanguage.Spanish:
                return Language.Spanish;
            default:
                return Language.English;
        }
    }

    public static void SetSystemLanguage()
    {
        if (Debug.isDebugBuild)
            Language = i.GetSystemLanguage();
    }

    /// <summary>
    /// Debug builds only: moves Language one numeric value forward, wrapping from the last enum
    /// value back to Russian.
    /// </summary>
    public static void SetNextLanguage()
    {
        if (!Debug.isDebugBuild)
            return;
        Language[] allLang = (Language[])Enum.GetValues(typeof(Language));
        for (int i = 0; i < allLang.Length; i++)
        {
            if (allLang[i] == Language)
            {
                if (i == allLang.Length - 1)
                    Language = Language.Russian;
                else
                {
                    Language++;
                }
                break;
            }
        }
    }
}
