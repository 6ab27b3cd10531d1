using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenuInTheSystemLanguage()
    {
        var prefs = Game.NewPrefs();
        var english = Game.Run(prefs, "wait 2\nscreen\n");
        Assert.Contains("scene 1 \"MainMenu\"", english);
        Assert.Contains("Play [button]", english);
        Assert.Contains("Text \"Settings\"", english);

        var russian = Game.Run(prefs, "wait 2\nscreen\n", "ru_RU.UTF-8");
        Assert.Contains("Text \"Настройки\"", russian);
    }

    [Fact]
    public void ASecondStartReadsWhatTheFirstSaved()
    {
        var prefs = Game.NewPrefs();
        Game.Start(prefs);
        Assert.Equal(LvlState.easy, LevelSaver.Get(0).progress);
        LevelSaver.Set(1, LvlState.hard);
        UnityEngine.PlayerPrefs.Save();

        Game.Start(prefs);
        Assert.Equal(LvlState.hard, LevelSaver.Get(1).progress);
    }
}
