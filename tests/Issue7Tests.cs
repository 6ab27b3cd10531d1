/*
 * Checks the main tower's defence systems, the spells, the pause menu and the speed button during
 * a running battle, driving the game through a Player that takes text commands and returns the
 * screen as text. Each test other than the two that set up their own scene starts from Battle,
 * which resets the tower's static state and the monster registry, zeroes Profile.donateMoney and
 * loads a replayed level 1. Assertions read the game's shared static state: Profile.donateMoney
 * for immunities, Money.i.Value for energy, DefenderObject for the tower and its systems, and
 * BattleStatistic for kills. Waves start only after "click Start", so the tests that skip it see
 * no monsters arrive.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Main-tower defences, spells, pause and speed in a running battle.
public class Issue7Tests
{
    // Level 1 in easy mode, replayed so that no tutorial comes first; the defence systems and
    // spells named ("key" or "key:level") were bought in an earlier battle.
    static Player Battle(params string[] ownedSystems)
    {
        // The prefs below are written after the game has started, so the battle loaded afterwards
        // reads them. A key such as "DefendSystemAddHp:2" stores 2 under "DefendSystemAddHp", and
        // a bare key stores 0.
        var player = Game.Start();
        foreach (var key in ownedSystems)
            PlayerPrefs.SetInt(key.Split(':')[0], key.Contains(':') ? int.Parse(key.Split(':')[1]) : 0);
        // The tower keeps the bought levels and its listeners for the whole process, and the
        // objects of an earlier test's game are never destroyed: a new game starts clean.
        foreach (var f in typeof(DefenderObject).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (f.Name == "_defSysUpgradeState" || typeof(System.Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        // The monster registry is static, so monsters from an earlier test's battle would
        // otherwise still count here.
        AI_Enemy.listEnemyInScene.Clear();
        // Starting from zero immunities lets each test set exactly the amount its prices are
        // checked against.
        Profile.donateMoney = 0;
        // Marking level 0 as medium makes the easy load below a replay, which the comment above
        // says skips the tutorial.
        LevelSaver.Set(0, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        // One second lets the scene load before the caller clicks or taps.
        player.Do("wait 1");
        return player;
    }

    /// <summary>
    /// Two clicks on a system open its confirm window. The unlock costs 30 and the first upgrade
    /// 60, so 100 immunities become 70 and then 10.
    /// </summary>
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

        // Thirty-five seconds give the first wave time to come within the drone's reach.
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

    /// <summary>
    /// The shield is already bought, so activating it costs 30 energy instead of immunities.
    /// </summary>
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

        // After 32 seconds the shield has absorbed hits: the tower is still at 100 and the shield
        // has shrunk below scale 1.
        player.Do("wait 32");
        Assert.True(shield != null);
        Assert.Equal(100f, DefenderObject.HP);
        Assert.True(shield.transform.localScale.x < 1f);
        // Ten seconds later the shield is used up. Its system turns inactive and the tower starts
        // losing health.
        player.Do("wait 10");
        Assert.True(shield == null);
        Assert.False(DefenderObject.GetActiveState(DefenderObject.DefendSystem.addHp));
        Assert.True(DefenderObject.HP < 100f);
    }

    [Fact]
    public void TheTowerMenuRefusesWhatTheEnergyDoesNotCoverAndHasNothingMoreForAnActiveLastLevel()
    {
        var player = Battle("DefendSystemMine", "DefendSystemAddHp:2");
        player.Do("click Start");
        // Twenty energy does not cover the mines, so the tower menu opens the buy window instead.
        // The 20 to 23 range allows for energy gained while the test runs.
        Money.i.Value = 20;
        player.Do("tap MainTower");
        player.Do("click Mines");
        player.Do("click Mines");
        Assert.Contains("BuyConfirmWindow", player.Do("screen"));
        Assert.False(DefenderObject.GetActiveState(DefenderObject.DefendSystem.mines));
        Assert.InRange(Money.i.Value, 20, 23);
        player.Do("click Close");
        player.Do("wait 1");

        // Sixty energy pays for the level-2 shield and leaves 10 to 13.
        Money.i.Value = 60;
        player.Do("tap MainTower");
        player.Do("click Shield");
        player.Do("click Shield");
        Assert.InRange(Money.i.Value, 10, 13);
        // The shield of the bought level 2 holds 100: 10 damage leave 90 %.
        DefenderObject.ApplyAntibioticDamage(10);
        Assert.Equal(0.91f, Object.FindObjectOfType<ShieldMainTower>().transform.localScale.x, 3);
        Assert.Equal(100f, DefenderObject.HP);
        // Level 2 is the shield's last level and the shield is active, so its button shows as off.
        player.Do("wait 1");
        player.Do("tap MainTower");
        Assert.Contains("Shield [button, off]", player.Do("screen"));
    }

    [Fact]
    public void MinesOnTheRoutesFlyAtTheFirstMonstersNearTheTowerAndBlowThemUp()
    {
        // With two routes, two mines are placed. For the first 20 seconds they kill nothing but
        // stay active; by 32 seconds each has destroyed one monster and the system has switched
        // off.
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
        // Waves are not started here, so the only target the mine sees is the plain object placed
        // 20 units along z.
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
        // Losing the target sends the mine home rather than exploding it, so both mines survive
        // and the attack flag is reset.
        Object.Destroy(target);
        player.Do("wait 5");
        Assert.Equal(home, mine.transform.position);
        Assert.False(mine.CachedAttackAnimator.GetBool(Mine.AttackAnimationKey));
        Assert.Equal(2, Object.FindObjectsOfType<Mine>().Length);
    }

    // A monster of the first kind that stands still at (x, 0, z).
    static AI_Enemy StillMonster(Player player, float x, float z)
    {
        // The short wait lets the monster place itself before its AI script is turned off, which
        // keeps it standing where it was put.
        var monster = Issue6Tests.Monster(0, x, z);
        player.Do("wait 0.1");
        monster.enabled = false;
        return monster;
    }

    [Fact]
    public void TheDroneHitsOnlyWhatIsInRangeAndPatrolsAgainOnceItsTargetIsGone()
    {
        // Outside a battle too, a drone flies to its tower's patrol point.
        var player = Game.Start();
        // A bare object tagged MainTower is enough for the drone to find a tower and fly to the
        // patrol point near (2, 3, 2).
        new GameObject("MainTower") { tag = "MainTower" }.AddComponent<DefenderObject>();
        var drone = ((GameObject)Object.Instantiate(StaticBaseInformation.GetDefenceSystemPrefab(DefenderObject.DefendSystem.drone))).GetComponent<DronController>();
        player.Do("wait 2");
        Assert.True(Vector3.Distance(new Vector3(2, 3, 2), drone.transform.position) < 0.5f);

        player = Battle("DefendSystemDrone");
        player.Do("tap MainTower");
        player.Do("click Drone");
        player.Do("click Drone");
        drone = Object.FindObjectOfType<DronController>();
        var monster = StillMonster(player, 3, 0);
        // Polls every 0.1 seconds, at most 100 times (ten seconds), until the drone attacks.
        for (int i = 0; i < 100 && drone.State != DronController.DronState.Attack; i++)
            player.Do("wait 0.1");
        player.Do("wait 3");
        Assert.True(monster.damageReceiver.HP < monster.damageReceiver.startHP);

        // Out of its range the drone flies toward the monster and no longer hits it.
        monster.root.position = new Vector3(-16, 0, 8);
        // One second lets any hit already under way land before the health is read.
        player.Do("wait 1");
        float hp = monster.damageReceiver.HP;
        player.Do("wait 2");
        Assert.Equal(DronController.DronState.FlyToAttack, drone.State);
        Assert.Equal(hp, monster.damageReceiver.HP);

        Object.Destroy(monster.root.gameObject);
        player.Do("wait 1");
        // Once the monster is destroyed, the drone leaves FlyToAttack.
        Assert.NotEqual(DronController.DronState.FlyToAttack, drone.State);
    }

    [Fact]
    public void MinesStandApartHoweverManyAndAnUpgradeWidensTheirReach()
    {
        var player = Battle("DefendSystemMine");
        // Two routes give two points; a copy of one makes up the third and is pushed apart too.
        var points = new MinesPositionsGenerator().GetPointsForSpawnMines(0.5f, 2, 6, 3);
        Assert.Equal(3, points.Count);
        Assert.All(points, p => Assert.Single(points, q => Vector3.Distance(p, q) < 1.99f));

        player.Do("tap MainTower");
        player.Do("click Mines");
        player.Do("click Mines");
        player.Do("wait 1");
        // Sixty immunities pay for the mines' first upgrade.
        Profile.donateMoney = 60;
        Assert.Equal(DefenderObject.DefendSystemActionResult.success, DefenderObject.TryUpgrade(DefenderObject.DefendSystem.mines));
        // The second level reaches 9 from the tower, the first only 8.
        StillMonster(player, 0, -8.5f);
        player.Do("wait 1");
        Assert.Contains(Object.FindObjectsOfType<Mine>(), m => m.CachedAttackAnimator.GetBool(Mine.AttackAnimationKey));
    }

    // The monsters on the field and their health.
    static System.Collections.Generic.Dictionary<AI_Enemy, float> Enemies()
        => AI_Enemy.listEnemyInScene.Values.ToDictionary(e => e, e => e.damageReceiver.HP);

    [Fact]
    public void ALockedDefibrillatorIsBoughtForImmunitiesThenCastForEnergyAndShocksEveryMonster()
    {
        var player = Battle();
        Profile.donateMoney = 100;
        player.Do("click Start");
        // Twenty-two seconds bring the first monsters onto the field before the spell is cast.
        player.Do("wait 22");
        var before = Enemies();
        int energy = Money.i.Value;
        // The spell is still locked, so clicking it offers the unlock for 20 immunities.
        player.Do("click Shocker");
        Assert.Contains("Price \"20\"", player.Do("screen"));
        player.Do("click Confirm");
        player.Do("wait 0.2");
        // The positions are taken 0.2 seconds after the shock and must not change during the next
        // second. Energy must not drop, because the unlock is paid in immunities.
        var place = before.Keys.ToDictionary(e => e, e => e.transform.position);
        player.Do("wait 1");
        Assert.Equal(80, Profile.donateMoney);
        Assert.True(OpenLockManeger.TestLockSpell(0));
        Assert.True(Money.i.Value >= energy);
        foreach (var e in before.Keys)
        {
            Assert.True(e.damageReceiver.HP < before[e]);
            Assert.Equal(place[e], e.transform.position);
        }

        // Once unlocked, each cast costs 58 to 60 energy.
        energy = Money.i.Value;
        player.Do("click Shocker");
        Assert.InRange(Money.i.Value, energy - 60, energy - 58);
    }

    [Fact]
    public void AntibioticBombsMonstersAndCostsTheTowerTenHealth()
    {
        var player = Battle("lockSpell3");
        player.Do("click Start");
        player.Do("wait 22");
        var before = Enemies();
        int energy = Money.i.Value;
        player.Do("click Antibiotic");
        // The Antibiotic costs 98 to 100 energy, and its cast takes 10 from the tower's 100
        // health.
        Assert.InRange(Money.i.Value, energy - 100, energy - 98);
        player.Do("wait 1");
        Assert.Equal(90f, DefenderObject.HP);
        // A monster destroyed by the bomb compares equal to null in Unity, so it counts as hit
        // alongside the damaged ones.
        Assert.Equal(3, before.Keys.Count(e => e == null || e.damageReceiver.HP < before[e]));
    }

    [Fact]
    public void VaccineSpawnsItsCellsAlongTheRoutesFromTheTowerAndTheyHurtPassingMonsters()
    {
        var player = Battle("lockSpell2");
        player.Do("click Start");
        player.Do("wait 18");
        var before = Enemies();
        player.Do("click Inoculation");
        player.Do("wait 2");
        var cells = Object.FindObjectsOfType<PropertySkill>().Where(p => p.name.StartsWith("PrivivkaMob")).ToArray();
        // The vaccine places 16 cells, each between 1.9 and 9 from the tower.
        Assert.Equal(16, cells.Length);
        Assert.All(cells, c => Assert.InRange(Vector3.Distance(c.transform.position, DefenderObject.i.Tower.position), 1.9f, 9f));
        player.Do("wait 5");
        Assert.Contains(before.Keys, e => e == null || e.damageReceiver.HP < before[e]);
    }

    [Fact]
    public void AdrenalinIsCastForEnergy()
    {
        var player = Battle("lockSpell1");
        player.Do("click Start");
        int energy = Money.i.Value;
        player.Do("click PowerBoost");
        // Adrenalin costs 48 to 50 energy and leaves its buff object in the scene.
        Assert.InRange(Money.i.Value, energy - 50, energy - 48);
        Assert.NotNull(GameObject.Find("skill adrenalin(baff)"));
    }

    [Fact]
    public void ASkillButtonShowsTheStateOfItsOwnSpell()
    {
        // A skills bar whose Shocker also casts the vaccine: its buttons are no longer in spell order.
        var player = Battle("lockSpell1");
        // Pointing Shocker at spell id 2 before the bar is copied puts the copy's buttons out of
        // spell order. PowerBoost must still follow its own owned spell.
        player.Do("field Skills/Shocker UiSkillButton idInStaticBaseInformation 2");
        var skills = Object.Instantiate(GameObject.Find("Skills"));
        player.Do("click Start");
        player.Do("wait 1");
        Assert.True(skills.transform.Find("PowerBoost").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void ASpellIsRefusedForWantOfEnergyAndOfferedForImmunitiesWhenThereAreSome()
    {
        var player = Battle("lockSpell2", "lockSpell3");
        player.Do("click Start");
        // Casting the vaccine spends enough energy that the Antibiotic can no longer be paid for.
        player.Do("click Inoculation");
        player.Do("wait 1");
        int energy = Money.i.Value;
        Assert.Contains("Antibiotic [button, off]", player.Do("screen"));
        Assert.Contains("not interactable", player.Do("click Antibiotic"));
        Assert.Null(GameObject.Find("skill antibiotic"));

        Profile.donateMoney = 5;
        // The wait lets the button pick up the new immunities, after which a click offers the buy
        // window instead of casting.
        player.Do("wait 1");
        player.Do("click Antibiotic");
        Assert.Contains("BuyConfirmWindow", player.Do("screen"));
        Assert.Null(GameObject.Find("skill antibiotic"));
    }

    [Fact]
    public void TheMenuButtonPausesTheMonstersAndContinueStartsThemAgain()
    {
        var player = Battle();
        player.Do("click Start");
        player.Do("wait 10");
        player.Do("click Menu");
        player.Do("wait 0.1");
        Assert.True(PauseManager.IsPaused);
        var enemies = Object.FindObjectsOfType<AI_Enemy>();
        Assert.NotEmpty(enemies);
        var place = enemies.Select(e => e.transform.position).ToArray();
        player.Do("wait 3");
        // While paused, every monster keeps its place, none is added or removed, and the battle
        // HUD is hidden.
        Assert.Equal(place, enemies.Select(e => e.transform.position).ToArray());
        Assert.Equal(enemies.Length, Object.FindObjectsOfType<AI_Enemy>().Length);
        Assert.DoesNotContain("UIBattleInterface", player.Do("screen"));

        player.Do("click Continue");
        player.Do("wait 1");
        Assert.False(PauseManager.IsPaused);
        Assert.Single(Object.FindObjectsOfType<UIBattleInterface>());
        // IndexOf pairs each monster with its own saved position, and each one must have moved
        // once play resumes.
        Assert.All(enemies, e => Assert.NotEqual(place[System.Array.IndexOf(enemies, e)], e.transform.position));
    }

    [Fact]
    public void ContinueLeavesAScriptThatWasOffBeforeThePauseOff()
    {
        var player = Battle();
        player.Do("click Start");
        player.Do("wait 10");
        var held = Object.FindObjectOfType<AI_Enemy>();
        // A script turned off before the pause must stay off after Continue rather than being
        // re-enabled with the rest.
        held.enabled = false;
        player.Do("click Menu");
        player.Do("wait 0.1");
        player.Do("click Continue");
        player.Do("wait 0.1");
        Assert.False(PauseManager.IsPaused);
        Assert.False(held.enabled);
    }

    [Fact]
    public void RestartReloadsTheLevelAndExitGoesToTheMapOfTheMode()
    {
        var player = Battle();
        player.Do("click Start");
        player.Do("wait 10");
        player.Do("click Menu");
        player.Do("click Restart");
        player.Do("wait 2");
        var screen = player.Do("screen");
        // Restart reloads level 1 with its Start button and the pause lifted. Exit from an easy
        // battle opens the normal level map.
        Assert.Contains("scene 3 \"1 pulmonary\"", screen);
        Assert.Contains("Start [button]", screen);
        Assert.False(PauseManager.IsPaused);

        player.Do("click Menu");
        player.Do("click Exit");
        player.Do("wait 2");
        Assert.Contains("scene 15 \"NormalLevelMap\"", player.Do("screen"));
    }

    [Fact]
    public void TheTimeScaleChangeReachesItsTarget()
    {
        var player = Game.Start();
        // The coroutine runs on the object that survives scene loads, and after two seconds the
        // time scale must equal exactly 2.
        Object.FindObjectOfType<DontDestroyController>().StartCoroutine(DigMetods.CorontineChangeTimeScale(1, 2));
        player.Do("wait 2");
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void TheSpeedButtonDoublesGameTimeAndHalvesItBack()
    {
        var player = Battle();
        player.Do("click Speed");
        Assert.Equal(2f, Time.timeScale);
        // At double speed a frame advances 2/30 of a second, so the player steps frames of 1/30
        // second.
        Assert.Equal(2f / 30, Time.deltaTime, 4);
        player.Do("click Speed");
        Assert.Equal(1f, Time.timeScale);
        // Leaving through the pause window's Restart brings the normal speed back.
        player.Do("click Speed");
        player.Do("click Menu");
        player.Do("wait 1");
        player.Do("click Restart");
        // Restart from the pause window brings the scale back to 1, even though Speed was left at
        // double.
        Assert.Equal(1f, Time.timeScale);
    }
}
