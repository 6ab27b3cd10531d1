/*
 * Starts the game on a preferences store and checks the main menu and that saved level progress
 * carries over when the same store is started again.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenu()
    {
        var screen = Game.Run(Game.NewPrefs(), "wait 2\nscreen\n");
        Assert.Contains("scene 1 \"MainMenu\"", screen);
        Assert.Contains("Play [button]", screen);
        Assert.Contains("Text \"Settings\"", screen);
    }

    [Fact]
    public void ASecondStartReadsWhatTheFirstSaved()
    {
        var prefs = Game.NewPrefs();
        Game.Start(prefs);
        // A new profile starts level 0 at easy.
        Assert.Equal(LvlState.easy, LevelSaver.Get(0).progress);
        LevelSaver.Set(1, LvlState.hard);
        // The save writes the change to the shared prefs, so the second start reads hard for level
        // 1.
        UnityEngine.PlayerPrefs.Save();

        Game.Start(prefs);
        Assert.Equal(LvlState.hard, LevelSaver.Get(1).progress);
    }
}
