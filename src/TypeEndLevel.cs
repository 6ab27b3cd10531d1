// The game's result of a battle.
/// <summary>
/// Result of a battle; none while it is still running.
/// </summary>
public enum TypeEndLevel
{
    none = 0,
    victory,
    failing
}
