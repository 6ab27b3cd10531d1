/*
 * Keeps the minimum (x) and maximum (y) for spell lifetime, damage, attack speed and ability
 * distance, with static lookups through the single spellsConfig instance.
 */
using System.Collections.Generic;
using UnityEngine;

public struct SpellConfig
{
    public static readonly SpellConfig spellsConfig = new SpellConfig
    {
        value = new Dictionary<SpellParams, Vector2>
        {
            {SpellParams.LifeTime, new Vector2(0.1f, 10f) },
            {SpellParams.Damage, new Vector2(0, 60) },
            {SpellParams.AttackSpeed, new Vector2(0, 20f) },
            {SpellParams.AbilityDistance, new Vector2(0, 200) },
        }
    };

    public Dictionary<SpellParams, Vector2> value;

    public Vector2 this[SpellParams param]
    {
        get
        {
            return value[param];
        }
    }

    public static float Min(SpellParams param)
    {
        return spellsConfig.value[param].x;
    }

    public static float Max(SpellParams param)
    {
        return spellsConfig.value[param].y;
    }
    /// <summary>
    /// Lifetime 5.05 gives (5.05 - 0.1) / 9.9 = 0.5, and results outside 0..1 are not clamped.
    /// </summary>
    public static float Koef(SpellParams param, float f)
    {
        return (f - Min(param)) / (Max(param) - Min(param));
    }
}
