// The game's kinds of status effect carried by towers, spells and drones.
/// <summary>
/// Status effects (buffs and debuffs). None means no effect.
/// </summary>
public enum Abilities
{
    None = 0,
    Slow,
    Baff,
    Stun,
    LowDefence,
    Burning
}
