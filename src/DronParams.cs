// The game's drone parameters.
/// <summary>
/// Drone stats read from DronInformation and copied into DronController; both handle exactly these.
/// </summary>
public enum DronParams
{
    FlySpeed,
    RotationSpeed,
    BlockAngle,
    VisibleDistance,
    WaitTime,
    Damage,
    AttackSpeed
}
