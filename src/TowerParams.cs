// The game's tower parameters.
/// <summary>
/// Tower parameters with ranges in TowersConfig.
/// </summary>
public enum TowerParams
{
    AttackDistance,
    AttackSpeed,
    RotationSpeed,
    ProjectileSpeed,
    AbilityDistance,
    Damage,
    AddEnergy
}
