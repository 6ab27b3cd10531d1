// The game's interface sounds.
/// <summary>
/// Which interface sound UISoundFXPlayer.Play plays.
/// </summary>
public enum TypeUI_FX_AudioClip
{
    click,
    podClick,
    sellTower
}
