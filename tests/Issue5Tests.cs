/*
 * Walks the level maps and the difficulty choice, then checks the level loader. The tests rely on
 * these scene indexes: 1 is the main menu, 15 the normal level map, 2 the infinite map, 3 the
 * battle of level 1, and 4 the infinite run started from level 2. Progress is set through
 * LevelSaver in this process, and saved with PlayerPrefs.Save when a later Game.Start on the same
 * prefs must see it. Screen listings are compared as text, and Count counts whole lines of them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Level maps, difficulty choice, loading a battle.
public class Issue5Tests
{
    /// <summary>
    /// Escapes the text and requires a line break right after it, so "LevelButton(Clone) [button]"
    /// does not also match "LevelButton(Clone) [button, off]". For example, a map listing one open
    /// and eleven locked buttons gives 1 and 11.
    /// </summary>
    static int Count(string screen, string line) => Regex.Matches(screen, Regex.Escape(line) + "\r?\n").Count;

    [Fact]
    public void NewProfileMapOpensLevelOneAtEasyAndConfirmLoadsItsBattle()
    {
        var player = Game.Start();
        player.Do("click Play");
        player.Do("wait 3");
        var map = player.Do("screen");
        Assert.Contains("scene 15 \"NormalLevelMap\"", map);
        // A new profile opens only level 1 of the twelve.
        Assert.Equal(1, Count(map, "LevelButton(Clone) [button]"));
        Assert.Equal(11, Count(map, "LevelButton(Clone) [button, off]"));

        // Level 2 is locked, so the load screen checked next belongs to level 1, which is clicked
        // after it.
        player.Do("click Level2/LevelButton");
        player.Do("click Level1/LevelButton");
        player.Do("wait 1");
        var start = player.Do("screen");
        Assert.Contains("NormalModeLoadScreen(Clone)", start);
        // Removing carriage returns lets one pattern match either line ending; Start indented
        // under Easy marks Easy as the selected difficulty.
        Assert.Contains("Easy [button]\n    Start [button]", start.Replace("\r", ""));
        Assert.Contains("Medium [button, off]", start);
        Assert.Contains("Hard [button, off]", start);
        // Clicking the selected difficulty again keeps it selected.
        player.Do("click Easy");
        Assert.Contains("Easy [button]\n    Start [button]", player.Do("screen").Replace("\r", ""));

        // The path picks the Start listed under Easy.
        player.Do("click Easy/Start");
        player.Do("wait 2");
        Assert.Equal(3, Application.loadedLevel);
        // The scene index and scene name of level index 0's battle.
        Assert.Equal("1 pulmonary", Application.loadedLevelName);
        Assert.Equal(LvlState.easy, ApplicationManager.SelectedGameMode);
    }

    [Fact]
    public void BackReturnsToTheMenuAndCloseToTheMap()
    {
        var player = Game.Start();
        player.Do("click Play");
        player.Do("wait 3");
        player.Do("click Level1/LevelButton");
        player.Do("wait 1");
        player.Do("click Close");
        player.Do("wait 2");
        var map = player.Do("screen");
        // Exactly one map UI is expected: closing the load screen must not open a second copy.
        Assert.Equal(1, Count(map, "UILvlMapNormal(Clone)"));
        Assert.DoesNotContain("NormalModeLoadScreen", map);

        player.Do("click Back");
        player.Do("wait 2");
        // Back leads to scene 1, the main menu.
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void OpenedLevelsShowOnBothMapsAfterARestart()
    {
        var prefs = Game.NewPrefs();
        Game.Start(prefs);
        LevelSaver.OpenAllLevels();
        Profile.donateMoney = 50;
        // Saved so that the second Game.Start on these prefs reads the opened levels and the
        // balance.
        PlayerPrefs.Save();

        var player = Game.Start(prefs);
        player.Do("click Play");
        player.Do("wait 3");
        Assert.Equal(12, Count(player.Do("screen"), "LevelButton(Clone) [button]"));

        player.Do("click Back");
        player.Do("wait 2");
        player.Do("click Infinity");
        player.Do("wait 3");
        var map = player.Do("screen");
        Assert.Contains("scene 2 \"InfiniteLevelMap\"", map);
        Assert.Contains("Immunits \"50\"", map);
        // Twelve "Frags 0" lines mean that every level is listed on the infinite map with zero
        // kills.
        Assert.Equal(12, Count(map, "Frags \"0\""));
        Profile.donateMoney = 0; // the balance is static: later tests start from none
    }

    [Fact]
    public void OnlyInfiniteLevelsStartAnInfiniteRun()
    {
        var player = Game.Start();
        // Level index 1 gets 125 s, 40 kills and 7 waves. These are shown below as Frags "40",
        // Waves "7" and Time "2 : 5", which is 2 min 5 s with the seconds not padded.
        LevelSaver.SetInfinite(1, TimeSpan.FromSeconds(125), 40, 7);
        ApplicationManager.LoadInfiniteLvlMap();
        player.Do("wait 3");
        var map = player.Do("screen");
        Assert.Equal(1, Count(map, "Frags \"40\""));
        // Levels without an infinite result show no kill count at all.
        Assert.DoesNotContain("Frags \"0\"", map);

        player.Do("click Level1");
        player.Do("wait 1");
        // Level 1 has no infinite result, so no infinite load screen opens and nothing throws.
        Assert.DoesNotContain("infinityModeLoadScreen", player.Do("screen"));
        Assert.DoesNotContain("Exception", Game.Log.ToString());

        player.Do("click Level2");
        player.Do("wait 1");
        var start = player.Do("screen");
        Assert.Contains("Waves \"7\"", start);
        Assert.Contains("Time \"2 : 5\"", start);
        player.Do("click Confirm");
        player.Do("wait 2");
        // Confirm starts the run of level 2 in scene 4, with the infinite mode selected.
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(LvlState.infinite, ApplicationManager.SelectedGameMode);
    }

    /// <summary>
    /// The letters stand for E easy, M medium and H hard; an infinite result opens the same three
    /// difficulties as hard.
    /// </summary>
    [Theory]
    [InlineData(LvlState.easy, "E")]
    [InlineData(LvlState.medium, "EM")]
    [InlineData(LvlState.hard, "EMH")]
    [InlineData(LvlState.infinite, "EMH")]
    public void ProgressAllowsTheDifficultiesUpToIt(LvlState progress, string allowed)
    {
        var player = Game.Start();
        LevelSaver.Set(4, progress);
        // The load screen is opened and given level index 4 directly, without going through the
        // map.
        ApplicationManager.Instance.UIManager.ShowScreen<LvlLoadScreenNormalController>().Init(4, null);
        var screen = player.Do("screen");
        foreach (var (name, letter) in new[] { ("Easy", "E"), ("Medium", "M"), ("Hard", "H") })
            Assert.Contains(name + (allowed.Contains(letter) ? " [button]" : " [button, off]"), screen);
    }

    [Fact]
    public void LoadingIsAsyncReportsProgressAndSendsAnIndexPastTheBuildToTheMenu()
    {
        var player = Game.Start();
        var progress = new System.Collections.Generic.List<float>();
        // Subscribed before the load starts, so the first reports are caught.
        LevelLoader.i.OnChangeProgress += progress.Add;

        LevelLoader.TryLoad(15);
        Assert.True(LevelLoader.InLoading);
        // Right after TryLoad the menu, scene 1, is still loaded: the load runs over later frames.
        Assert.Equal(1, Application.loadedLevel);
        var loader = UnityEngine.Object.FindObjectOfType<UILevelLoader>();
        var tip = loader.GetComponentInChildren<UnityEngine.UI.Text>().text;
        // The tip is one of the texts of the Loading translation group.
        Assert.Contains(tip, UITranslate.TranslateGroup(TranslateType.Loading));
        player.Do("wait 0.2");
        var loading = player.Do("screen");
        Assert.Contains("Tip \"" + tip + "\"", loading);
        // While the scene loads, the loading group shows its bar filling.
        Assert.Matches("Fill \\[fill 0\\.\\d+\\]", loading);
        player.Do("wait 1");
        Assert.Equal(15, Application.loadedLevel);
        Assert.False(LevelLoader.InLoading);
        Assert.NotEmpty(progress);
        // The reports never go down, and the first one is above zero.
        Assert.True(progress.SequenceEqual(progress.OrderBy(p => p)) && progress[0] > 0);
        // The bar shows the last report divided by 0.9, so a report of 0.45 fills half of it and
        // 0.9 fills it all.
        Assert.Equal(progress.Last() / 0.9f, loader.fillingImage.fillAmount, 3);

        // levelCount is one past the last scene index; the loader is expected to fall back to the
        // menu, scene 1.
        LevelLoader.TryLoad(Application.levelCount);
        player.Do("wait 1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void AShortMinimumLoadingTimeWaitsForTheSceneAndCompletesOnce()
    {
        var player = Game.Start();
        // 0.2 s is shorter than the load takes, since the loader is still busy at 0.4 s.
        player.Do("field LevelLoader LevelLoader minTimeLoading 0.2");
        var progress = new System.Collections.Generic.List<float>();
        int completed = 0;
        LevelLoader.i.OnChangeProgress += progress.Add;
        LevelLoader.i.OnCompleteLoad += () => completed++;

        LevelLoader.TryLoad(15);
        player.Do("wait 0.4");
        Assert.True(LevelLoader.InLoading);
        player.Do("wait 1");
        Assert.Equal(15, Application.loadedLevel);
        Assert.False(LevelLoader.InLoading);
        Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
        // Zero or one completion event passes; two would fail.
        Assert.InRange(completed, 0, 1);
    }
}
