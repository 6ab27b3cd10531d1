using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Main-tower defences, spells, pause and speed in a running battle.
public class Issue7Tests
{
    // Level 1 in easy mode, replayed so that no tutorial comes first; the defence systems named
    // were bought in an earlier battle.
    static Player Battle(params string[] ownedSystems)
    {
        var player = Game.Start();
        foreach (var key in ownedSystems)
            PlayerPrefs.SetInt(key, 0);
        // The tower keeps the bought levels and its listeners for the whole process, and the
        // objects of an earlier test's game are never destroyed: a new game starts clean.
        foreach (var f in typeof(DefenderObject).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (f.Name == "_defSysUpgradeState" || typeof(System.Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        AI_Enemy.listEnemyInScene.Clear();
        LevelSaver.Set(0, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        player.Do("wait 1");
        return player;
    }

    static float EnemiesHp() => AI_Enemy.listEnemyInScene.Values.Sum(e => e.damageReceiver.HP);

    [Fact]
    public void TheTowerMenuUnlocksAndUpgradesTheDroneForImmunitiesAndTheDroneKillsMonsters()
    {
        var player = Battle();
        Profile.donateMoney = 100;
        player.Do("click Start");
        player.Do("tap MainTower");
        Assert.Contains("UITowerDefenceSystemsMenu", player.Do("screen"));
        player.Do("click Drone");
        player.Do("click Drone");
        Assert.Contains("Price \"30\"", player.Do("screen"));
        player.Do("click Confirm");
        player.Do("wait 1");
        Assert.True(DefenderObject.GetActiveState(DefenderObject.DefendSystem.drone));
        Assert.Equal((byte)0, DefenderObject.GetUpgradeState(DefenderObject.DefendSystem.drone));
        Assert.Equal(70, Profile.donateMoney);

        player.Do("wait 35");
        Assert.True(BattleStatistic.LastKilledEnemy > 0);

        player.Do("tap MainTower");
        player.Do("click Drone");
        player.Do("click Drone");
        Assert.Contains("Price \"60\"", player.Do("screen"));
        player.Do("click Confirm");
        Assert.Equal((byte)1, DefenderObject.GetUpgradeState(DefenderObject.DefendSystem.drone));
        Assert.Equal(1, Object.FindObjectOfType<DronController>().Upgrate);
        Assert.Equal(10, Profile.donateMoney);
    }

    [Fact]
    public void AnOwnedShieldIsActivatedForEnergyTakesTheTowersDamageAndFalls()
    {
        var player = Battle("DefendSystemAddHp");
        player.Do("click Start");
        player.Do("tap MainTower");
        Assert.Contains("Cost \"30\"", player.Do("screen"));
        int energy = Money.i.Value;
        player.Do("click Shield");
        player.Do("click Shield");
        Assert.Equal(energy - 30, Money.i.Value);
        var shield = Object.FindObjectOfType<ShieldMainTower>();
        Assert.NotNull(shield);

        player.Do("wait 32");
        Assert.True(shield != null);
        Assert.Equal(100f, DefenderObject.HP);
        Assert.True(shield.transform.localScale.x < 1f);
        player.Do("wait 10");
        Assert.True(shield == null);
        Assert.False(DefenderObject.GetActiveState(DefenderObject.DefendSystem.addHp));
        Assert.True(DefenderObject.HP < 100f);
    }

    [Fact]
    public void MinesOnTheRoutesFlyAtTheFirstMonstersNearTheTowerAndBlowThemUp()
    {
        var player = Battle("DefendSystemMine");
        player.Do("click Start");
        player.Do("tap MainTower");
        player.Do("click Mines");
        player.Do("click Mines");
        player.Do("wait 1");
        var mines = Object.FindObjectsOfType<Mine>();
        Assert.Equal(2, mines.Length);
        player.Do("wait 20");
        Assert.Equal(0, BattleStatistic.LastKilledEnemy);
        Assert.True(DefenderObject.GetActiveState(DefenderObject.DefendSystem.mines));

        player.Do("wait 12");
        Assert.Equal(2, BattleStatistic.LastKilledEnemy);
        Assert.Empty(Object.FindObjectsOfType<Mine>());
        Assert.False(DefenderObject.GetActiveState(DefenderObject.DefendSystem.mines));
    }

    [Fact]
    public void AMineWhoseTargetIsLostFliesHomeAndSleeps()
    {
        var player = Battle("DefendSystemMine");
        player.Do("tap MainTower");
        player.Do("click Mines");
        player.Do("click Mines");
        player.Do("wait 1");
        var mine = Object.FindObjectsOfType<Mine>()[0];
        var home = mine.transform.position;
        var target = new GameObject("target");
        target.transform.position = home + new Vector3(0, 0, 20);

        mine.SwitchState(Mine.MineStateType.PrepareToAttack, target.transform);
        Assert.True(mine.CachedAttackAnimator.GetBool(Mine.AttackAnimationKey));
        player.Do("wait 1");
        Assert.True(mine.transform.position.z > home.z);
        Object.Destroy(target);
        player.Do("wait 5");
        Assert.Equal(home, mine.transform.position);
        Assert.False(mine.CachedAttackAnimator.GetBool(Mine.AttackAnimationKey));
        Assert.Equal(2, Object.FindObjectsOfType<Mine>().Length);
    }
}
