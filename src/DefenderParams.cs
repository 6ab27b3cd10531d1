// The game's defence-system parameters.
/// <summary>
/// Defence-system parameters with ranges in DefendersConfig.
/// </summary>
public enum DefenderParams
{
    Damage,
    Radius,
    Health
}
