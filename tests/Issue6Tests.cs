/*
 * Plays level 1's battle in this process and checks energy, building on pods, targeting, damage
 * rules, spawning and the camera. Battle starts the game, clears the statics that earlier battles
 * leave, and loads level index 0 in the chosen mode; Pod and Monster then reach or add objects in
 * the loaded scene. Tests run one at a time, as Game sets for the assembly, because energy in
 * Money.i, currency in Profile.donateMoney, the tower and enemy lists and the kill event are all
 * static. The energy numbers follow from an easy start of 110 and a hard start of 90.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle: waves, monsters, towers on pods, energy.
public class Issue6Tests
{
    // Level 1, replayed so that no tutorial comes first.
    static Player Battle(LvlState mode = LvlState.easy)
    {
        var player = Game.Start();
        // Statics left by the battles of earlier tests in this process.
        AI_Enemy.listEnemyInScene.Clear();
        AI_Tower.Towers.Clear();
        Profile.donateMoney = 0;
        // Hard progress opens all three difficulties of level 0, so Battle can load it in any
        // mode.
        LevelSaver.Set(0, LvlState.hard);
        ApplicationManager.TryLoadBattleLvl(0, mode);
        // One second lets the battle scene load before the test acts on it.
        player.Do("wait 1");
        return player;
    }

    static BuildingArea Pod(string name) => GameObject.Find(name).GetComponent<BuildingArea>();

    /// <summary>
    /// The prefab is taken by index from StaticBaseInformation's monster list and placed at (x, 0,
    /// z); the AI_Enemy sits on it or on a child, hence GetComponentInChildren.
    /// </summary>
    internal static AI_Enemy Monster(int sbi, float x, float z) =>
        ((GameObject)Object.Instantiate(StaticBaseInformation.instance.monsters[sbi].prefabMonster, new Vector3(x, 0, z), Quaternion.identity)).GetComponentInChildren<AI_Enemy>();

    [Fact]
    public void TheStartButtonSendsMonstersThatWalkTheirRouteAndHurtTheMainTower()
    {
        var player = Battle();
        Assert.Contains("Start [button]", player.Do("screen"));
        Assert.Empty(Object.FindObjectsOfType<AI_Enemy>());

        player.Do("click Start");
        // The wave progress stands still through the start delay, then falls as the waves come.
        player.Do("wait 2.5");
        Assert.Contains("Progress [slider 1]", player.Do("screen"));
        player.Do("wait 7.5");
        Assert.DoesNotContain("Progress [slider 1]", player.Do("screen"));
        Assert.NotEmpty(Object.FindObjectsOfType<AI_Enemy>());
        // Monsters are out by 10 s but have not yet reached the main tower; by 40 s they have.
        Assert.Equal(100f, DefenderObject.HP);

        player.Do("wait 30");
        Assert.True(DefenderObject.HP < 100f);
    }

    [Fact]
    public void EnergyStartsWithTheModeAndGrowsOnlyWhileTheWavesRun()
    {
        var player = Battle(LvlState.hard);
        Assert.Contains("Energy \"90\"", player.Do("screen"));
        player.Do("wait 5");
        // Before Start, the hard start of 90 does not grow.
        Assert.Equal(90, Money.i.Value);

        player.Do("click Start");
        player.Do("wait 5");
        Assert.True(Money.i.Value > 90);
        // The Energy label follows the value.
        Assert.Contains("Energy \"" + Money.i.Value + "\"", player.Do("screen"));
    }

    [Fact]
    public void TappingAPodBuildsATowerForItsEnergyAndTooLittleEnergyIsRefused()
    {
        var player = Battle();
        player.Do("tap Pod1");
        // The laser costs 40, listed under its button.
        Assert.Contains("Laser [button]\n    Cost \"40\"", player.Do("screen"));
        player.Do("click Laser");
        player.Do("click Laser");
        // The pair of clicks builds once and charges once: 110 − 40 = 70.
        Assert.Equal(70, Money.i.Value);
        Assert.Equal(TowerType.lazer, Pod("Pod1").CurrTowerState.Value.Key);

        player.Do("wait 1");
        player.Do("tap Pod2");
        player.Do("click Laser");
        player.Do("click Laser");
        player.Do("wait 1");
        player.Do("tap Pod3");
        // Two lasers leave 30, under the laser's 40, so the button is refused and Pod3 stays
        // empty.
        Assert.Contains("Laser: not interactable", player.Do("click Laser"));
        Assert.Equal(30, Money.i.Value);
        Assert.Null(Pod("Pod3").CurrTowerState);
    }

    [Fact]
    public void UpgradingPaysTheDifferenceAndSellingRefundsEightyPercent()
    {
        var player = Battle();
        player.Do("tap Pod1");
        player.Do("click Laser");
        player.Do("click Laser");
        player.Do("wait 1");

        player.Do("tap Pod1");
        // Upgrading costs 60; selling a level-0 laser returns 32, which is 80% of its 40.
        Assert.Contains("Upgrade [button]\n    Cost \"60\"\n  Sell [button]\n    Cost \"32\"", player.Do("screen"));
        player.Do("click Upgrade");
        player.Do("click Upgrade");
        // 70 − 60 = 10, and the tower's level goes from 0 to 1.
        Assert.Equal(10, Money.i.Value);
        Assert.Equal(1, Pod("Pod1").CurrTowerState.Value.Value);
        Assert.NotNull(Pod("Pod1").nowTowerStay);

        player.Do("wait 1");
        player.Do("tap Pod1");
        player.Do("click Sell");
        player.Do("click Sell");
        // The upgraded laser cost 40 + 60 = 100 in all; 80% of that, 80, brings 10 up to 90.
        Assert.Equal(90, Money.i.Value);
        Assert.Null(Pod("Pod1").CurrTowerState);
    }

    [Fact]
    public void ALockedTowerIsBoughtWithCurrencyInTheBattle()
    {
        var player = Battle();
        Profile.donateMoney = 50;
        player.Do("tap Pod1");
        player.Do("click Fire");
        player.Do("click Fire");
        var shown = player.Do("screen");
        Assert.Contains("Title \"Flamethrower\"", shown);
        // The locked flamethrower is priced 10 in currency, not in energy.
        Assert.Contains("Price \"10\"", shown);

        player.Do("click Confirm");
        Assert.Equal(40, Profile.donateMoney);
        // Currency drops from 50 to 40, while energy stays at the easy start of 110.
        Assert.Equal(110, Money.i.Value);
        Assert.Equal(TowerType.fire, Pod("Pod1").CurrTowerState.Value.Key);
        Assert.True(OpenLockManeger.TestLockTower(1));
    }

    [Fact]
    public void ATowerOnAPodKillsMonsters()
    {
        var player = Battle();
        int kills = 0;
        System.Action killed = () => kills++;
        // EnemyKilled is static, so the handler is removed in finally to keep it from counting in
        // later tests.
        AI_Enemy.EnemyKilled += killed;
        try
        {
            // Built straight on the pod, without the build menu.
            Pod("Pod3").Build(TowerType.lazer);
            player.Do("click Start");
            player.Do("wait 20");
            Assert.True(kills > 0);
        }
        finally { AI_Enemy.EnemyKilled -= killed; }
    }

    [Fact]
    public void TheEnergyGeneratorEarnsWhileTheWavesRun()
    {
        var player = Battle();
        player.Do("tap Pod2");
        player.Do("click Generator");
        player.Do("click Generator");
        player.Do("wait 5");
        // The generator takes 50 of the 110.
        Assert.Equal(60, Money.i.Value);

        player.Do("click Start");
        player.Do("wait 10");
        // The mode's income alone gives 20 in 10 seconds; the generator adds 5 every 5 seconds.
        Assert.True(Money.i.Value >= 60 + 20 + 10);
    }

    [Fact]
    public void KeysMoveTheCameraAndItIsPulledBackOverTheField()
    {
        var player = Battle();
        var camera = Camera.main.transform;
        float x = camera.position.x;
        player.Do("key d");
        Assert.True(camera.position.x > x);

        // A drag to the right moves the camera left, unless a blocking collider is within 5 units there.
        x = camera.position.x;
        player.Do("drag 40 0");
        Assert.True(camera.position.x < x);
        // Layer 8 matches the mask 1 << 8 (256) set below; the wall stands 3 units to the camera's
        // left, inside the 5 that block a drag.
        var wall = new GameObject("Wall") { layer = 8 };
        wall.AddComponent<BoxCollider>();
        wall.transform.position = camera.position + camera.right * -3;
        CameraControler.i.maskBlockForCamera = new LayerMask { value = 1 << 8 };
        x = camera.position.x;
        player.Do("drag 40 0");
        // The drag is blocked: x is unchanged to four decimals.
        Assert.Equal(x, camera.position.x, 4);

        // Two fingers spread and turned zoom in and turn the camera; the wheel zooms out again.
        player.Do("pinch 100 30");
        Assert.Equal(20f, camera.eulerAngles.y, 1);
        Assert.True(CameraControler.i.nowHeightCam < 20);
        float height = CameraControler.i.nowHeightCam;
        player.Do("wheel -1");
        // Wheel −1 raises the camera height again.
        Assert.True(CameraControler.i.nowHeightCam > height);

        // A position well outside the field; within a second the camera is pulled back toward it.
        camera.position = new Vector3(60, 20, -14);
        player.Do("wait 1");
        Assert.True(camera.position.x < 60);
    }

    [Fact]
    public void AShakeEndsWhereItBeganAndTheLetterboxKeepsItsRatioOnTheScreen()
    {
        var player = Game.Start();
        var camera = new GameObject("ShakeCamera");
        camera.AddComponent<Camera>();
        var shake = camera.AddComponent<CameraShake>();
        camera.transform.localPosition = new Vector3(1, 2, 3);
        player.Do("wait 0.1");
        shake.Play(0.25f);
        player.Do("wait 1");
        // Assert.Equal uses the exact component Equals, not the tolerant ==, so the shake must
        // leave (1, 2, 3) exactly.
        Assert.Equal(new Vector3(1, 2, 3), camera.transform.localPosition);

        // 1280x720 at 1.6 is letterboxed at the sides, 4:3 at the top and bottom.
        var scale = camera.AddComponent<CameraViewScale>();
        player.Do("wait 0.1");
        // At 1.6, the 720 height allows a width of 720 × 1.6 = 1152, centred with (1280 − 1152) /
        // 2 = 64 on each side.
        Assert.Equal((64f, 1152f, 1280), (scale.resultRect.x, scale.resultRect.width, Screen.width));
        Screen.SetResolution(1024, 768, true);
        // Real-time scaling makes the component recompute after the resolution change.
        scale.isRealTimeScale = true;
        player.Do("wait 0.1");
        // 1024 / 1.6 = 640 of the 768 height, leaving (768 − 640) / 2 = 64 above and below.
        Assert.Equal(640f, scale.resultRect.height, 2);
        Assert.Equal(64f, scale.resultRect.y, 2);
    }

    // Rules

    [Fact]
    public void ATowerHitsTheMonsterFurthestAlongItsRouteWithinRangeOnlyAndItsHeaderShowsIt()
    {
        var player = Battle();
        Pod("Pod1").Build(TowerType.lazer);   // at (-5, 0, 4), range 6, picks the first
        var near = Monster(0, -5, 8);          // next point: the second of route A
        var ahead = Monster(0, -3, 0);         // near the route's end
        var away = Monster(0, -16, 8);         // out of range
        player.Do("wait 1.5");

        // The tower hits the monster nearest the route's end.
        Assert.True(ahead.damageReceiver.HP < ahead.damageReceiver.startHP);
        // The monster's header shows what is left of its health.
        var bar = ahead.GetComponentInChildren<HpBar>().transform.Find("Value");
        // The bar's x scale is the fraction of health left.
        Assert.Equal(ahead.damageReceiver.coeff_HP, bar.localScale.x, 3);
        // Its bar keeps its left edge where the full bar's was.
        Assert.Equal(-0.5f, bar.localPosition.x - bar.localScale.x / 2, 3);
        // This monster is within range but behind the other on the route, so it is untouched.
        Assert.Equal(near.damageReceiver.startHP, near.damageReceiver.HP);
        Assert.Equal(away.damageReceiver.startHP, away.damageReceiver.HP);
    }

    [Fact]
    public void ABuffedTowerHitsHarderUntilTheBuffEnds()
    {
        var player = Battle();
        Pod("Pod1").Build(TowerType.lazer);   // damage 10, one hit a second
        player.Do("wait 0.1");
        var tower = Pod("Pod1").nowTowerStay.GetComponentInChildren<AI_Tower>();
        // The buff raises the laser's 10 damage by half for 0.5 s.
        tower.ApplyBaff(0.5f, 50);
        var ameba = Monster(0, -3, 0);         // defence 0
        player.Do("wait 0.1");
        // The first hit, 10 × 1.5 = 15, leaves 100 − 15 = 85.
        Assert.Equal(85f, ameba.damageReceiver.HP, 3);

        player.Do("wait 1.1");
        // The buff is over before the next hit a second later, which takes the plain 10: 85 − 10 =
        // 75.
        Assert.Equal(75f, ameba.damageReceiver.HP, 3);
    }

    [Fact]
    public void AnArcingShotABuffGivenItsTowerAndATurningPartDoWhatTheyAreSet()
    {
        var player = Battle();
        // An arcing shot that could jump on but finds no next monster ends without an error.
        var far = Monster(0, 10, -8);
        player.Do("wait 0.1");
        var shot = new GameObject("shot");
        // With radius 0 and two targets, the shot looks for a next monster after its hit.
        shot.AddComponent<PropertySkill>().radius = 0;
        var bullet = shot.AddComponent<I_Projectile>();
        bullet.isParabolicMovement = true;
        bullet.countTargets = 2;
        bullet.SetTarget(far);
        player.Do("wait 4");
        Assert.True(far.damageReceiver.HP < far.damageReceiver.startHP);
        Assert.DoesNotContain("NullReferenceException", Game.Log.ToString());

        // A buff with no radius given its tower buffs it in full.
        Pod("Pod1").Build(TowerType.lazer);
        player.Do("wait 0.1");
        var buff = new GameObject("buff").AddComponent<PropertySkill>();
        buff.radius = 0;
        var setting = new AbilitiesSetting();
        // 5 and 50 give the same half-again damage as before, so the ameba again ends at 85.
        setting[Abilities.Baff] = new Ability(5, 50);
        buff.SetAbilitySettings(setting);
        buff.ApplyBaffImpacts(Pod("Pod1").nowTowerStay.GetComponentInChildren<AI_Tower>());
        var ameba = Monster(0, -3, 0);
        player.Do("wait 0.1");
        Assert.Equal(85f, ameba.damageReceiver.HP, 3);

        // A part turned to its target keeps the angles whose axes are not frozen.
        var part = new GameObject("part").AddComponent<RotateToTarget>();
        part.target = new GameObject("target").transform;
        // The target lies 3√2 away horizontally and 3√2 up, so it is 45° above the part; a pitch
        // of −45 is written as 315. With Y frozen, the yaw stays 0 instead of turning 45° toward
        // the target.
        part.target.position = new Vector3(3, 3 * Mathf.Sqrt(2), 3);
        part.isFreezY = true;
        player.Do("wait 0.1");
        Assert.Equal(315f, part.transform.localEulerAngles.x, 2);
        Assert.Equal(0f, part.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void AnAreaHitIsCutByDefenceAndLowersIt()
    {
        var player = Battle();
        OpenLockManeger.UnlockTower(3);
        // Monster 3, with defence 30, is placed within reach of Pod1.
        var glove = Monster(3, -5, 7);         // defence 30
        player.Do("wait 0.1");
        Pod("Pod1").Build(TowerType.emi);      // damage 6, lowers defence by 30% for 3 s
        player.Do("wait 0.1");

        // 6 × (1 − 0.30) = 4.2 taken from 100 leaves 95.8; the defence then falls by 30% of 30, to
        // 21.
        Assert.Equal(100f - 6f * 0.7f, glove.damageReceiver.HP, 3);
        Assert.Equal(21f, glove.damageReceiver.precentDefence, 3);
        Pod("Pod1").Sale();
        player.Do("wait 4");
        // After the sale and 4 s, which is more than the 3 s effect, the defence is back at 30.
        Assert.Equal(30f, glove.damageReceiver.precentDefence, 3);
    }

    [Fact]
    public void AStrongerBurnReplacesAWeakerOneThatHasLessDamageLeft()
    {
        var player = Battle();
        var ameba = Monster(0, -3, 0);         // defence 0
        player.Do("wait 0.1");
        // 3 s left at 5 a second (15) give way to 2 s at 10 (20).
        ameba.damageReceiver.ApplyBurning(3, 5);
        ameba.damageReceiver.ApplyBurning(2, 10);
        player.Do("wait 0.1");
        Assert.Equal(90f, ameba.damageReceiver.HP, 3);
    }

    [Fact]
    public void AnotherChoiceOfAsManySpawnPointsTakesTheirOwnSettings()
    {
        Battle();
        var system = Object.FindObjectOfType<DefaultModeSpawnSystem>();
        // The two points are the system's own children, P0 and P1.
        system.points = new[] { system.transform.Find("P0"), system.transform.Find("P1") };
        var wave = system.waves[0];
        wave.availabelPoints = new List<bool> { true, false };
        system.ReCalculateSizeArray();
        // spawns holds one entry per point, and index 1 belongs to P1 while P1 is not chosen.
        wave.spawns[1].countMonsters = 7;
        wave.availabelPoints = new List<bool> { false, true };
        system.ReCalculateSizeArray();
        Assert.Equal("P1", wave.activeSpawns.Single().name);
        // Choosing P1 alone brings back its own entry with the 7 set earlier, rather than reusing
        // P0's.
        Assert.Equal(7, wave.activeSpawns[0].countMonsters);
    }

    [Fact]
    public void WaveMonstersHaveTheirHealthScaledByEnergyWaveAndMode()
    {
        // The complexity per mode, as the expected formula uses it: 0.005 for easy and 0.009 for
        // hard.
        foreach (var (mode, complexity) in new[] { (LvlState.easy, 0.005f), (LvlState.hard, 0.009f) })
        {
            var player = Battle(mode);
            player.Do("click Start");
            // Polls every 0.03 s until the first wave monster appears.
            while (Object.FindObjectsOfType<AI_Enemy>().Length == 0)
                player.Do("wait 0.03");
            var hp = Object.FindObjectOfType<DamageReceiver>().HP;
            // For example, 110 energy in the scene on easy gives 60 × 111 × 0.005 = 33.3.
            Assert.Equal(60f * (1 + Money.i.AllResourceInScene) * complexity, hp, 2);
        }
    }
}
