using UnityEngine;
using Xunit;

// The battle: waves, monsters, towers on pods, energy.
public class Issue6Tests
{
    // Level 1 in easy mode, replayed so that no tutorial comes first.
    static Player Battle(LvlState mode = LvlState.easy)
    {
        var player = Game.Start();
        LevelSaver.Set(0, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(0, mode);
        player.Do("wait 1");
        return player;
    }

    [Fact]
    public void TheStartButtonSendsMonstersThatWalkTheirRouteAndHurtTheMainTower()
    {
        var player = Battle();
        Assert.Contains("Start [button]", player.Do("screen"));
        Assert.Empty(Object.FindObjectsOfType<AI_Enemy>());

        player.Do("click Start");
        player.Do("wait 10");
        Assert.NotEmpty(Object.FindObjectsOfType<AI_Enemy>());
        Assert.Equal(100f, DefenderObject.HP);

        player.Do("wait 30");
        Assert.True(DefenderObject.HP < 100f);
    }
}
