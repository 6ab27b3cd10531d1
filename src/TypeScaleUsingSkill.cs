// The game's way of scaling a spell when it is used.
/// <summary>
/// How a spell is applied or scaled (SpellInformation.typeUse). The code reads no value of it.
/// </summary>
public enum TypeScaleUsingSkill
{
    none
}
