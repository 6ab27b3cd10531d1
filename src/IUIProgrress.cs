// The game's interface of a loading screen that shows load progress.
public interface IUIProgrress
{
    /// <summary>
    /// Load progress; 0.9 shows a full bar.
    /// </summary>
    float progress { get; set; }
}
