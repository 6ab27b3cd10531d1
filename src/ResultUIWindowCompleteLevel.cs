// The game's buttons of the end-of-level windows.
/// <summary>
/// Button pressed in an end-of-level window, passed to the callback given to its Setup.
/// </summary>
public enum ResultUIWindowCompleteLevel
{
    Continue,
    Restart,
    Exit,
    Share,
    ShowRecord
}
