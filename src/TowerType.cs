// The game's tower families.
/// <summary>
/// Tower family: every upgrade level of one tower shares its TowerType. The order follows the
/// first-level towers in ResourceLoader.TowersSbi.
/// </summary>
public enum TowerType
{
    lazer,
    fire,
    oculus,
    emi,
    enegryGenerator
}
