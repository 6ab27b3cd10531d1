// The game's monster parameters.
/// <summary>
/// Monster parameters; all but Power have ranges in MonstersConfig.
/// </summary>
public enum MonstersParams
{
    Speed,
    Hp,
    Defense,
    Damage,
    AttackSpeed,
    Power
}
