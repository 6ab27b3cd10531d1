// The game's UI languages.
/// <summary>
/// UI language. The order is the order of UITranslate.dataLanguage; values are consecutive from
/// Russian, which SetNextLanguage relies on.
/// </summary>
public enum Language
{
    Russian = 0,
    English,
    German,
    French,
    Portushalsky,
    Chinese,
    Japanese,
    Korean,
    Spanish
}
