/*
 * Holds fixed lower and upper bounds for the time, power and chance of five abilities, and places
 * a value within those bounds. Each Vector2 pair keeps the minimum in x and the maximum in y. The
 * static instance splits these pairs into a minimum dictionary and a maximum dictionary, and every
 * getter and koef method reads that one instance.
 */
using System.Collections.Generic;
using UnityEngine;

public struct AbilityConfig
{
    /// <summary>
    /// These pairs must stay declared above abilityConfig, because static initializers run in
    /// textual order and abilityConfig reads the pairs while it is built.
    /// </summary>
    private static readonly Vector2 SlowTime = new Vector2(0f, 4f);
    private static readonly Vector2 SlowPower = new Vector2(0f, 60f);
    private static readonly Vector2 SlowPersent = new Vector2(100f, 100f);

    private static readonly Vector2 BaffTime = new Vector2(0f, 10f);
    private static readonly Vector2 BaffPower = new Vector2(0f, 200f);
    private static readonly Vector2 BaffPersent = new Vector2(100f, 100f);

    private static readonly Vector2 StunTime = new Vector2(0f, 10f);
    private static readonly Vector2 StunPower = new Vector2(0f, 0f);
    private static readonly Vector2 StunPersent = new Vector2(0f, 100f);

    private static readonly Vector2 LowDefenceTime = new Vector2(0f, 10f);
    private static readonly Vector2 LowDefencePower = new Vector2(0f, 100f);
    private static readonly Vector2 LowDefencePersent = new Vector2(0f, 100f);

    private static readonly Vector2 BurningTime = new Vector2(0f, 10f);
    private static readonly Vector2 BurningPower = new Vector2(0f, 40f);
    private static readonly Vector2 BurningPersent = new Vector2(0f, 100f);

    /// <summary>
    /// Abilities.None has no entry, so any getter or koef called with it throws
    /// KeyNotFoundException from the dictionary lookup.
    /// </summary>
    public static readonly AbilityConfig abilityConfig = new AbilityConfig
    {
        minValue = new Dictionary<Abilities, Ability>
        {
            {Abilities.Slow, new Ability(SlowTime.x, SlowPower.x, SlowPersent.x)},
            {Abilities.Baff, new Ability(BaffTime.x, BaffPower.x, BaffPersent.x)},
            {Abilities.Stun, new Ability(StunTime.x, StunPower.x, StunPersent.x)},
            {Abilities.LowDefence, new Ability(LowDefenceTime.x, LowDefencePower.x, LowDefencePersent.x)},
            {Abilities.Burning, new Ability(BurningTime.x, BurningPower.x, BurningPersent.x)}
        },
        maxValue = new Dictionary<Abilities, Ability>
        {
            {Abilities.Slow, new Ability(SlowTime.y, SlowPower.y, SlowPersent.y)},
            {Abilities.Baff, new Ability(BaffTime.y, BaffPower.y, BaffPersent.y)},
            {Abilities.Stun, new Ability(StunTime.y, StunPower.y, StunPersent.y)},
            {Abilities.LowDefence, new Ability(LowDefenceTime.y, LowDefencePower.y, LowDefencePersent.y)},
            {Abilities.Burning, new Ability(BurningTime.y, BurningPower.y, BurningPersent.y)}
        }
    };

    /// <summary>
    /// Readonly applies only to the struct field, so any caller can still change the dictionaries
    /// themselves.
    /// </summary>
    public Dictionary<Abilities, Ability> minValue;
    public Dictionary<Abilities, Ability> maxValue;

    public static float GetMinTime(Abilities param)
    {
        return abilityConfig.minValue[param].time;
    }

    public static float GetMinPower(Abilities param)
    {
        return abilityConfig.minValue[param].power;
    }

    public static float GetMinPersent(Abilities param)
    {
        return abilityConfig.minValue[param].chance;
    }

    public static float GetMaxTime(Abilities param)
    {
        return abilityConfig.maxValue[param].time;
    }

    public static float GetMaxPower(Abilities param)
    {
        return abilityConfig.maxValue[param].power;
    }

    public static float GetMaxPersent(Abilities param)
    {
        return abilityConfig.maxValue[param].chance;
    }

    /// <summary>
    /// Maps f linearly so the minimum gives 0 and the maximum gives 1, with no clamping; Slow time
    /// 2 gives (2 - 0) / (4 - 0) = 0.5, and time 6 gives 1.5.
    /// </summary>
    public static float GetTimeKoef(Abilities param, float f)
    {
        return (f - GetMinTime(param)) / (GetMaxTime(param) - GetMinTime(param));
    }

    public static float GetPowerKoef(Abilities param, float f)
    {
        return (f - GetMinPower(param)) / (GetMaxPower(param) - GetMinPower(param));
    }

    /// <summary>
    /// When both chance bounds are equal, as for Slow and Baff, the divisor is zero and the float
    /// result is infinite or NaN.
    /// </summary>
    public static float GetChanceKoef(Abilities param, float f)
    {
        return (f - GetMinPersent(param)) / (GetMaxPersent(param) - GetMinPersent(param));
    }
}
