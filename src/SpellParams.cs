// The game's spell parameters.
/// <summary>
/// Spell parameters with ranges in SpellConfig.
/// </summary>
public enum SpellParams
{
    LifeTime,
    Damage,
    AttackSpeed,
    AbilityDistance
}
