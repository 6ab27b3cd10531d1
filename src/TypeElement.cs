// The game's damage elements.
/// <summary>
/// Damage element. nothing (0, the default of vulnerability and resistance), none and empty are
/// neutral: damage passes unchanged and the colour is white.
/// </summary>
public enum TypeElement
{
    nothing = 0,
    none,
    empty,
    fire,
    water,
    earth,
    air,
    light,
    darkness
}
