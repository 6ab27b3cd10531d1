/*
 * Keeps the minimum (x) and maximum (y) of monster speed, hit points, defense, damage and attack
 * speed, and gives a value's position within that range.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MonstersConfig
{
    public static readonly MonstersConfig monstersConfig = new MonstersConfig
    {
        value = new Dictionary<MonstersParams, Vector2>
        {
            {MonstersParams.Speed, new Vector2(0.6f, 1.3f) },
            {MonstersParams.Hp, new Vector2(0, 1600) },
            {MonstersParams.Defense, new Vector2(0, 100) },
            {MonstersParams.Damage, new Vector2(0, 10) },
            {MonstersParams.AttackSpeed, new Vector2(1, 3) },
        }
    };

    public Dictionary<MonstersParams, Vector2> value;

    public Vector2 this[MonstersParams param]
    {
        get
        {
            return value[param];
        }
    }

    public static float Min(MonstersParams param)
    {
        return monstersConfig.value[param].x;
    }

    public static float Max(MonstersParams param)
    {
        return monstersConfig.value[param].y;
    }

    /// <summary>
    /// Speed 0.95 gives (0.95 - 0.6) / 0.7 = 0.5. Values beyond the bounds are not clamped, so
    /// attack speed 0.5 gives -0.25.
    /// </summary>
    public static float Koef(MonstersParams param, float f)
    {
         return (f - Min(param)) / (Max(param) - Min(param));
    }
}
