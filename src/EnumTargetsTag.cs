// The game's targets of a skill.
/// <summary>
/// Whom a skill affects. The names are the object tags compared with ToString().
/// </summary>
public enum EnumTargetsTag
{
    A_Enemy,
    I_Tower
}
