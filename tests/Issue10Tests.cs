using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Outside services and the device: Play Games, the Facebook share, Android's share, analytics, the test console, screenshots.
public class Issue10Tests
{
    [Fact]
    public void StartSignsInOnceAndReportsEachLevelsKills()
    {
        var prefs = Game.NewPrefs();
        Game.Start(prefs);
        LevelSaver.SetInfinite(2, TimeSpan.FromMinutes(3), 42, 5);
        PlayerPrefs.Save();

        var run = Game.Run(prefs, "wait 2\n");
        Assert.Single(Regex.Matches(run, "PlayGames: Player signed in"));
        Assert.Contains("PlayGames: score 42 reported to LEADERBOARD_ID_LEVEL_03", run);
        // Levels without kills are not reported.
        Assert.DoesNotContain("reported to LEADERBOARD_ID_LEVEL_01", run);
        // Analytics write their events to the log.
        Assert.Contains("UnityAnalytics: Init", run);
        Assert.Contains("Flurry: ScreenOpened level=MainMenu, screen=UIMenu(Clone)", run);
        Assert.Contains("GoogleAnalytics: screen=UIMainMenu", run);
    }

    [Fact]
    public void LeaderboardShowsReportedKillsAndRefusesNoKills()
    {
        var player = Game.Start();
        Game.Log.GetStringBuilder().Clear();
        Assert.False(GameCenter.ReportScore(0, 4));
        Assert.False(GameCenter.ReportScore(-5, 4));
        Assert.True(GameCenter.ReportScore(57, 4));
        GameCenter.ShowLeaderboardUI();
        // Signed in once per process: later calls do not sign in again.
        Assert.DoesNotContain("signed in", Game.Log.ToString());
        Assert.Equal(new long[] { 57 }, Local.ReportedScores["LEADERBOARD_ID_LEVEL_05"]);

        Assert.Contains("LEADERBOARD_ID_LEVEL_05 \"57\"", player.Do("screen"));
        player.Do("click Leaderboards");
        Assert.DoesNotContain("LEADERBOARD_ID_LEVEL_05", player.Do("screen"));
    }

    [Fact]
    public void ShareFromTheMainMenuPostsAndPaysOncePerShare()
    {
        var player = Game.Start();
        ApplicationManager.SelectedGameMode = LvlState.hard;
        int money = Profile.donateMoney;

        var window = player.Do("click Share") + player.Do("screen");
        Assert.Contains("Play [button, off]", window);
        Assert.Contains("Title \"Share with friends\"", window);
        player.Do("set Message Come and play");
        var shared = player.Do("click Submit") + player.Do("screen");
        Assert.Contains("Facebook: post taken (post_", Game.Log.ToString());
        Assert.Contains("description=Come and play, picture=https://example.com/promo_01.png", Game.Log.ToString());
        // Level 1 in hard mode: (0 + 1) * 3.
        Assert.Equal(money + 3, Profile.donateMoney);
        Assert.Contains("Play [button]", shared);
        // No infinite result yet: the window's callback leaves Infinity locked.
        Assert.Contains("Infinity [button, off]", shared);

        // A second window, after the first is closed, pays only its own share.
        player.Do("click Close");
        player.Do("wait 1");
        player.Do("click Share");
        player.Do("click Submit");
        Assert.Equal(money + 6, Profile.donateMoney);
        ApplicationManager.SelectedGameMode = LvlState.easy;

        // On a second start the shop shows the saved balance with the menu share's pay added.
        var prefs = Game.NewPrefs();
        File.WriteAllText(Path.Combine(prefs, "prefs.json"), "{\"DonateMoney\": {\"int\": 2}}");
        Game.Run(prefs, "wait 3\nclick Share\nclick Submit\n");
        Assert.Contains("Immunits \"3\"", Game.Run(prefs, "wait 3\nclick Play\nwait 2\nclick Shop\nwait 1\nscreen\n"));
    }

    [Fact]
    public void ShareButtonSendsItsTextInAnAndroidIntent()
    {
        Game.Start();
        ShareButton.Share("Subject", "Body text");
        var intent = AndroidJavaObject.StartedIntents.Last();
        Assert.Equal("android.intent.action.SEND", intent.Action);
        Assert.Equal("Body text", intent.Extras["android.intent.extra.TEXT"]);
        Assert.Contains("Android: startActivity", Game.Log.ToString());
    }

    [Fact]
    public void ConsoleOpensAllLevelsAndChangesTheLanguage()
    {
        var prefs = Game.NewPrefs();
        var run = Game.Run(prefs, "wait 2\nclick Console\nclick OpenAllContent\n" +
            "click OpenAllLevels\nclick NextLanguage\nscreen\nclick SystemLanguage\nscreen\n" +
            // UnlockAll and PurchaseAllUpgrades act where OpenLockManeger is: on the maps and in battles.
            "click Play\nwait 2\nclick UnlockAll\nclick PurchaseAllUpgrades\nclick HideConsole\nclick Shop\nwait 1\nscreen\nclick Tab2\nscreen\n");
        Assert.DoesNotContain("Exception", run);
        Assert.Contains("Text \"Spielen\"", run);
        Assert.Contains("Text \"Share\"", run.Split("clicked SystemLanguage")[1]);
        // Every tower and every defence level is open in the shop.
        var shop = run.Split("clicked Shop")[1];
        Assert.Contains("WikiItem(Clone) [button]", shop);
        Assert.DoesNotContain("WikiItem(Clone) [button, off]", shop);
        Assert.Contains("Title \"Drone\"", shop.Split("clicked Tab2")[1]);

        Assert.Contains("Infinity [button]", Game.Run(prefs, "wait 2\nscreen\n"));
    }

    [Fact]
    public void KeysRAndPInABattleWriteScreenImages()
    {
        var player = Game.Start();
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        player.Do("wait 3");
        Assert.Equal(3, Application.loadedLevel);
        foreach (var old in Directory.GetFiles(".", "изображение *.png")) File.Delete(old);

        player.Do("key p");
        player.Do("key r");
        player.Do("wait 0.2");
        player.Do("key r");
        player.Do("wait 0.5");
        var files = Directory.GetFiles(".", "изображение *.png");
        try
        {
            Assert.True(files.Length >= 2); // P's image and R's recorded frames
            var png = File.ReadAllBytes(files[0]);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
            Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 208 }, png.Skip(16).Take(8)); // 1280 x 720
        }
        finally
        {
            foreach (var f in files) File.Delete(f);
        }
    }
}
