using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// End of a battle: victory, failure, saved progress, infinite records (BridgeBattle).
public class Issue8Tests
{
    // Runs the battle in half seconds, killing each monster through the game's damage code until
    // `kills` are dead, until a result window shows; gives the screen a second later.
    static string PlayToEnd(Player player, int kills = int.MaxValue)
    {
        for (int step = 0; step < 400 && Object.FindObjectOfType<UIWindowVictory>() == null && Object.FindObjectOfType<UIWindowFailed>() == null
            && Object.FindObjectOfType<UIWindowFailedInfinity>() == null; step++)
        {
            player.Do("wait 0.5");
            foreach (var enemy in AI_Enemy.listEnemyInScene.Values.ToList())
                if (kills-- > 0)
                    enemy.GetComponent<DamageReceiver>().ApplyDamage(1e9f, TypeElement.nothing);
        }
        player.Do("wait 1");
        return player.Do("screen");
    }

    // The game started in this process as in a new one: the game's static events and monster registry
    // forget what an earlier test's player left in them.
    static Player NewGame(string prefs = null)
    {
        AI_Enemy.listEnemyInScene.Clear();
        AI_Enemy.countGameEnemys = 0;
        return Game.Start(prefs);
    }

    // Level 1 in the given mode with the given progress (a replay, so no tutorial), waves started.
    static Player Battle(LvlState progress, LvlState mode)
    {
        var player = NewGame();
        LevelSaver.Set(0, progress);
        ApplicationManager.TryLoadBattleLvl(0, mode);
        player.Do("wait 1");
        player.Do("click Start");
        return player;
    }

    [Fact]
    public void WinningLevel1InEasyShowsTheVictoryWindowAndTheMapShowsWhatItOpenedAfterARestart()
    {
        var prefs = Game.NewPrefs();
        var player = NewGame(prefs);
        player.Do("click Play");
        player.Do("wait 2");
        player.Do("click Level1/LevelButton(Clone)");
        player.Do("wait 1");
        player.Do("click Easy/Start");
        player.Do("wait 3");
        // The first easy play shows the tutorial, not the HUD; the waves start as the HUD's start button starts them.
        Assert.Null(Object.FindObjectOfType<UIBattleInterface>());
        ApplicationManager.Instance.StartBattle();

        var screen = PlayToEnd(player);
        Assert.Contains("UIWindowVictory(Clone)", screen);
        Assert.Contains("Killed \"" + BattleStatistic.LastKilledEnemy + "\"", screen);
        Assert.Contains("Bonus \"Bonus: " + Money.i.revardDonate + "\"", screen);
        Assert.Equal(LvlState.medium, LevelSaver.Levels[0].progress);
        Assert.Equal(LvlState.easy, LevelSaver.Levels[1].progress);

        // Won once, the level no longer shows the tutorial.
        player.Do("click Restart");
        player.Do("wait 3");
        Assert.Contains("Start [button]", player.Do("screen"));
        // Saved as the application does when it quits.
        PlayerPrefs.Save();

        var output = Game.Run(prefs, "wait 2\nclick Play\nwait 2\nclick Level1/LevelButton(Clone)\nwait 1\nscreen\nclick Close\nwait 2\nclick Level2/LevelButton(Clone)\nwait 1\nscreen\n");
        Assert.Contains("  Medium [button]\n", output);
        Assert.Contains("  Hard [button, off]", output);
        Assert.Contains("clicked Level2/LevelButton(Clone)", output);
        Assert.Contains("Name \"Kidneys\"", output);
    }

    [Theory]
    [InlineData(LvlState.medium, LvlState.medium, LvlState.hard)]
    [InlineData(LvlState.hard, LvlState.hard, LvlState.infinite)]
    [InlineData(LvlState.hard, LvlState.easy, LvlState.hard)]
    public void AWinOpensTheNextModeOfTheLevelAndTheNextLevelNeverLoweringAny(LvlState progress, LvlState mode, LvlState opened)
    {
        var player = Battle(progress, mode);
        LevelSaver.Set(1, LvlState.medium);

        var screen = PlayToEnd(player);
        Assert.Equal(opened, LevelSaver.Levels[0].progress);
        Assert.Equal(LvlState.medium, LevelSaver.Levels[1].progress);
        // A replay earns the smaller bonus.
        var bonus = progress > mode ? Money.i.revardDonateSecond : Money.i.revardDonate;
        Assert.Contains("Bonus \"Bonus: " + bonus + "\"", screen);
    }

    [Fact]
    public void VictoryWaitsForTheLastMonster()
    {
        // In hard mode the last wave's last monster comes after the waves' total time.
        var player = Battle(LvlState.infinite, LvlState.hard);
        var waves = ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.waves;

        Assert.Contains("UIWindowVictory(Clone)", PlayToEnd(player));
        Assert.Equal(waves.Sum(w => w.activeSpawns.Sum(p => p.countMonsters)), BattleStatistic.LastKilledEnemy);
    }

    [Fact]
    public void SharingFromTheVictoryWindowComesBackToItAndContinueLoadsTheNextLevel()
    {
        var player = Battle(LvlState.medium, LvlState.easy);
        PlayToEnd(player);

        player.Do("click Share");
        player.Do("wait 1");
        var screen = player.Do("screen");
        Assert.Contains("UIViralityWindow(Clone)", screen);
        Assert.DoesNotContain("UIWindowVictory", screen);
        player.Do("click UIViralityWindow(Clone)/Close");
        player.Do("wait 1");
        Assert.Contains("UIWindowVictory(Clone)", player.Do("screen"));

        player.Do("click Continue");
        player.Do("wait 3");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void WhenTheMainTowerFallsTheFailureWindowShowsRestartReloadsAndExitGoesToTheMap()
    {
        var player = Battle(LvlState.medium, LvlState.easy);
        // The health bar over the main tower starts full and is empty when it falls.
        Assert.Contains("MainTower\n  Fill [fill 1]", player.Do("screen"));

        var screen = PlayToEnd(player, 0);
        Assert.Contains("MainTower\n  Fill [fill 0]", screen);
        Assert.Contains("UIWindowFailed(Clone)\n  Restart [button]\n  Exit [button]", screen);
        Assert.DoesNotContain("UIBattleInterface", screen);
        Assert.Equal(LvlState.medium, LevelSaver.Levels[0].progress);
        Assert.Equal(LvlState.locked, LevelSaver.Levels[1].progress);

        player.Do("click Restart");
        player.Do("wait 3");
        Assert.Equal(3, Application.loadedLevel);
        player.Do("click Start");
        PlayToEnd(player, 0);
        player.Do("click Exit");
        player.Do("wait 3");
        Assert.Contains("scene 15 \"NormalLevelMap\"", player.Do("screen"));
    }

    [Fact]
    public void AnInfiniteRunEndsWithItsScoresAndTheRecordShowsOnTheInfiniteMap()
    {
        var player = Battle(LvlState.infinite, LvlState.infinite);

        var screen = PlayToEnd(player, 3);
        Assert.Contains("UIWindowFailedInfinity(Clone)\n  Killed \"3\"\n  Waves \"" + BattleStatistic.LastWaveCountCompleted + "\"", screen);
        Assert.Equal(3, LevelSaver.Get(0).Frags);

        player.Do("click Record");
        Assert.Contains("leaderboards", Game.Log.ToString());
        player.Do("click Exit");
        player.Do("wait 3");
        Assert.Contains("Level1 [button]\n    Frags \"3\"", player.Do("screen"));
    }

    [Fact]
    public void AnInfiniteRecordIsReplacedOnlyByALongerRun()
    {
        var player = NewGame();
        LevelSaver.SetInfinite(0, TimeSpan.FromMinutes(10), 99, 9);
        ApplicationManager.TryLoadBattleLvl(0, LvlState.infinite);
        player.Do("wait 1");
        player.Do("click Start");
        PlayToEnd(player, 3);
        Assert.Equal(99, LevelSaver.Get(0).Frags);

        LevelSaver.SetInfinite(0, TimeSpan.FromSeconds(1), 1, 0);
        player.Do("click Restart");
        player.Do("wait 3");
        player.Do("click Start");
        PlayToEnd(player, 3);
        Assert.Equal(3, LevelSaver.Get(0).Frags);
    }
}
