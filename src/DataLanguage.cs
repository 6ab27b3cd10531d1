/*
 * Holds one language's UI texts as string arrays grouped by TranslateType, where each array is
 * indexed by an item id. The one-argument indexer maps a group to its array and the two-argument
 * indexer reads one entry from it, while SetGroupByType writes through the same mapping, so the
 * two switches must stay in step or a group written by one will be read from a different array by
 * the other. Level descriptions sit outside that mapping in four arrays picked by LvlState and
 * indexed by level number. Every array starts empty, so any read before loading throws an index
 * exception.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class DataLanguage
{
    public Language language;
    public string title = "Русский";
    /// <summary>
    /// Arrays start at zero length rather than null, so group lookups on an unfilled instance
    /// return an empty array whose Length is 0; indexing into it still throws.
    /// </summary>
    public string[] monsters = new string[0];
    public string[] monstersDescription = new string[0];
    public string[] towers = new string[0];
    public string[] towersDescription = new string[0];
    public string[] spells = new string[0];
    public string[] spellsDescription = new string[0];
    public string[] dPNames = new string[0];
    public string[] dPDescriptions = new string[0];
    public string[] loading = new string[0];
    public string[] about = new string[0];
    public string[] toFormat = new string[0];
    public string[] viralityTitle = new string[0];
    public string[] viralityText = new string[0];
    public string[] levelNames = new string[0];
    /// <summary>
    /// The four level description arrays have no TranslateType case in either switch; they are
    /// reached only through the indexer that takes a level number and a LvlState.
    /// </summary>
    public string[] levelDescriptionEasy = new string[0];
    public string[] levelDescriptionMed = new string[0];
    public string[] levelDescriptionHard = new string[0];
    public string[] levelDescriptionInfinit = new string[0];
    public string[] levelTypes = new string[0];
    public string[] contentTypes = new string[0];
    public string[] defenders = new string[0];
    public string[] defendersDescription = new string[0];
    public string[] parameters = new string[0];
    /// <summary>
    /// Shared fallback array: any TranslateType not matched in a switch, including Others, reads
    /// and writes here.
    /// </summary>
    public string[] others = new string[0];

    /// <summary>
    /// получить тексты по типу
    /// </summary>   
    public string[] this[TranslateType type]
    {
        get
        {
            // Returns the stored array itself, so a caller that changes an element changes this
            // language's data.
            switch (type)
            {
                case TranslateType.Monsters: return monsters;
                case TranslateType.MonstersDescription: return monstersDescription;
                case TranslateType.Towers: return towers;
                case TranslateType.TowersDescription: return towersDescription;
                case TranslateType.Spells: return spells;
                case TranslateType.SpellsDescription: return spellsDescription;
                case TranslateType.DPNames: return dPNames;
                case TranslateType.DPDescriptions: return dPDescriptions;
                case TranslateType.Loading: return loading;
                case TranslateType.About: return about;
                case TranslateType.ToFormat: return toFormat;
                case TranslateType.ViralityTitle: return viralityTitle;
                case TranslateType.ViralityText: return viralityText;
                // The enum members levelName and levelType map to the plural arrays levelNames and
                // levelTypes.
                case TranslateType.levelName: return levelNames;
                case TranslateType.levelType: return levelTypes;
                case TranslateType.Defenders: return defenders;
                case TranslateType.DefendersDescription: return defendersDescription;
                case TranslateType.Parameters: return parameters;
                case TranslateType.ContentType: return contentTypes;
                default: return others;
            }
        }
    }

    // получить text
    public string this[TranslateType type, int id] { get { return this[type][id]; } }

    /// <summary>
    /// Maps an enum value, passed as its byte, to its display name: LvlState reads levelTypes and
    /// ContentType reads contentTypes, so each array's order must match the enum's numeric order.
    /// If a LvlState member has the value 2, GetEnum&lt;LvlState&gt;(2) returns levelTypes[2]. Any
    /// other T logs an error and returns an empty string.
    /// </summary>
    public string GetEnum<T>(byte intex)
    {
        if (typeof(T) == typeof(LvlState)) return levelTypes[intex];
        if (typeof(T) == typeof(ContentType)) return contentTypes[intex];
        Debug.LogError(typeof(T) +" enum translate not found");
        return string.Empty;
    }

    /// <summary>
    /// Picks the description array by difficulty: easy, medium and hard have their own, and every
    /// other LvlState falls to levelDescriptionInfinit. lvlNo is a byte, so it cannot be negative,
    /// but a value at or past the array length throws.
    /// </summary>
    public string this[byte lvlNo, LvlState state]
    {
        get
        {
            switch (state)
            {
                case LvlState.easy: return levelDescriptionEasy[lvlNo];
                case LvlState.hard: return levelDescriptionHard[lvlNo];
                case LvlState.medium: return levelDescriptionMed[lvlNo];
                default: return levelDescriptionInfinit[lvlNo];
            }
        }
    }

    /// <summary>
    /// Установить группу текстов по типу
    /// </summary>
    public void SetGroupByType(TranslateType type, string[] value)
    {
        // Stores the passed array reference, not a copy, so later edits to the caller's array show
        // here; a null value makes later lookups in that group throw.
        switch (type)
        {
            case TranslateType.Monsters:
                monsters = value;
                break;
            case TranslateType.MonstersDescription:
                monstersDescription = value;
                break;
            case TranslateType.Towers:
                towers = value;
                break;
            case TranslateType.TowersDescription:
                towersDescription = value;
                break;
            case TranslateType.Spells:
                spells = value;
                break;
            case TranslateType.SpellsDescription:
                spellsDescription = value;
                break;
            case TranslateType.DPNames:
                dPNames = value;
                break;
            case TranslateType.DPDescriptions:
                dPDescriptions = value;
                break;
            case TranslateType.Loading:
                loading = value;
                break;
            case TranslateType.About:
                about = value;
                break;
            case TranslateType.ToFormat:
                toFormat = value;
                break;
            case TranslateType.ViralityTitle:
                viralityTitle = value;
                break;
            case TranslateType.ViralityText:
                viralityText = value;
                break;
            case TranslateType.levelName:
                levelNames = value;
                break;
            case TranslateType.levelType:
                levelTypes = value;
                break;
            case TranslateType.Defenders:
                defenders = value;
                break;
            case TranslateType.DefendersDescription:
                defendersDescription = value;
                break;
            case TranslateType.Parameters:
                parameters = value;
                break;
            case TranslateType.ContentType:
                contentTypes = value;
                break;
            // Unmatched types overwrite the shared others array, so two different unmatched types
            // replace each other.
            default:
                others = value;
                break;
        }
    }
}
