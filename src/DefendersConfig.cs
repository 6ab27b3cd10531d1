/*
 * Keeps the minimum (x) and maximum (y) for defender damage, radius and health, and turns a value
 * into its fraction of that range through the single static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public struct DefendersConfig
{
    public static readonly DefendersConfig towersConfig = new DefendersConfig
    {
        value = new Dictionary<DefenderParams, Vector2>
        {
            {DefenderParams.Damage, new Vector2(0, 60) },
            {DefenderParams.Radius, new Vector2(5f, 10f) },
            {DefenderParams.Health, new Vector2(100f, 1000f) },
        }
    };

    public Dictionary<DefenderParams, Vector2> value;

    public Vector2 this[DefenderParams param]
    {
        get
        {
            return value[param];
        }
    }

    public static float Min(DefenderParams param)
    {
        return towersConfig.value[param].x;
    }

    public static float Max(DefenderParams param)
    {
        return towersConfig.value[param].y;
    }

    /// <summary>
    /// The result is not clamped: health 550 gives (550 - 100) / 900 = 0.5, and health 50 gives a
    /// negative result. A parameter with no entry throws KeyNotFoundException.
    /// </summary>
    public static float Koef(DefenderParams param, float f)
    {
        return (f - Min(param)) / (Max(param) - Min(param));
    }
}
