// The game's kinds of catalogue content.
/// <summary>
/// Kind of catalogue content. The numbers are the shop's tab indexes (towers, spells, defence) and
/// the index of DataLanguage.contentTypes; monsters have no shop tab.
/// </summary>
public enum ContentType
{
    Tower = 0,
    Spell = 1,
    Defender = 2,
    Monster = 3
}
