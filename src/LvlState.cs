// The game's level progress state and selected game mode (difficulty).
/// <summary>
/// Progress of a level and the selected game mode. The numbers matter: easy..infinite are 1..4
/// (money settings are indexed by mode - 1, rewards multiply by the mode, translations index
/// levelTypes by the value) and a new LevelInfo starts at locked = 0.
/// </summary>
public enum LvlState : byte
{
    locked = 0,
    easy = 1,
    medium = 2,
    hard = 3,
    infinite = 4,
    /// <summary>
    /// Neutral tag of a temporary result record; never a real progress.
    /// </summary>
    vanila = 5
}
