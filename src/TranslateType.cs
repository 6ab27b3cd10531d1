// The game's groups of translated strings.
/// <summary>
/// Group (array) of translated strings in DataLanguage, in the order of its switches; any group
/// without a case of its own reads others.
/// </summary>
public enum TranslateType
{
    Monsters,
    MonstersDescription,
    Towers,
    TowersDescription,
    Spells,
    SpellsDescription,
    DPNames,
    DPDescriptions,
    Loading,
    About,
    ToFormat,
    ViralityTitle,
    ViralityText,
    levelName,
    levelType,
    Defenders,
    DefendersDescription,
    Parameters,
    ContentType,
    Others
}
