/*
 * Checks static helpers of the game code without starting the engine: DigMetods vector and value
 * math, seconds to TimeSpan, the spawn resource path built from a scene name and mode, and the
 * level type assigned to each build index.
 */
using System;
using UnityEngine;
using Xunit;

// Rules of the game's own code that need no running engine.
public class RulesTests
{
    [Fact]
    public void UpendMirrorsAValueAndAnIndex()
    {
        // The one-argument form that PropertySkill's fall-off uses mirrors over 1.
        Assert.Equal(0.75f, DigMetods.Upend(0.25f));
        // InversePatch returns the points in reverse order.
        Assert.Equal(new[] { new Vector3(3, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 0, 0) },
            DigMetods.InversePatch(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) }));
    }

    [Fact]
    public void AVectorTurnedAQuarterToTheLeftGivesAPositiveAngleWhereverItPoints()
    {
        Assert.Equal(2f, DigMetods.InvertValue(-2f));
        Assert.Equal(new Vector2(0, 1), DigMetods.PerpendicularForVector(new Vector2(-1, 0)));
        // The third argument of Assert.Equal is the number of decimal places compared, so small
        // float error is allowed.
        Assert.Equal(90f, DigMetods.AngleDifferenceVectors(new Vector2(0, 1), new Vector2(-1, 0)), 3);
        Assert.Equal(90f, DigMetods.AngleDifferenceVectors(Vector3.back, Vector3.right), 3);
    }

    [Fact]
    public void SecondsBecomeATimeSpanWithoutFractions()
    {
        // 3725.9 s is 3600 + 120 + 5.9; the fraction is dropped, not rounded, giving 1 h 2 min 5
        // s.
        Assert.Equal(new TimeSpan(1, 2, 5), 3725.9f.SecondsToTimeSpan());
    }

    [Fact]
    public void SpawnPathFollowsLevelAndMode()
    {
        // The level number comes from the scene name's leading number, and the mode gives the
        // word: hard gives Hard, infinite gives Infinity.
        Assert.Equal("balance/3 Level/3 Hard spawn system", ResourceLoader.GetSpawnPath("3 Adrenal", LvlState.hard));
        Assert.Equal("balance/12 Level/12 Infinity spawn system", ResourceLoader.GetSpawnPath("12 heart", LvlState.infinite));
        // A scene name without a leading number gives an empty path.
        Assert.Equal(string.Empty, ResourceLoader.GetSpawnPath("MainMenu", LvlState.easy));
    }

    [Theory]
    [InlineData(0, TypeLevel.others)]
    [InlineData(1, TypeLevel.mainMenu)]
    [InlineData(2, TypeLevel.infiniteLevelMap)]
    [InlineData(3, TypeLevel.battle)]
    [InlineData(14, TypeLevel.battle)]
    [InlineData(15, TypeLevel.standartLevelMap)]
    public void LevelTypeFollowsBuildIndex(int index, TypeLevel type)
    {
        // Build index 0 is others, 1 the main menu, 2 the infinite map, 3 to 14 battles and 15 the
        // standard map.
        Assert.Equal(type, ApplicationManager.GetLevelType(index));
    }
}
