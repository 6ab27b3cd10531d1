/*
 * Keeps the minimum (x) and maximum (y) for seven tower parameters and places a value within that
 * range. The static methods read the shared towersConfig instance, while the instance indexer
 * reads whichever copy it is called on.
 */
using System.Collections.Generic;
using UnityEngine;

public struct TowersConfig
{
    public static readonly TowersConfig towersConfig = new TowersConfig
    {
        value = new Dictionary<TowerParams, Vector2>
        {
            {TowerParams.AttackDistance, new Vector2(0.1f, 10f) },
            {TowerParams.AttackSpeed, new Vector2(0.0001f, 10f) },
            {TowerParams.RotationSpeed, new Vector2(150, 300) },
            {TowerParams.ProjectileSpeed, new Vector2(0.5f, 50) },
            {TowerParams.AbilityDistance, new Vector2(0, 8) },
            {TowerParams.Damage, new Vector2(0, 60) },
            {TowerParams.AddEnergy, new Vector2(0, 100) },
        }
    };

    public Dictionary<TowerParams, Vector2> value;

    public Vector2 this[TowerParams param]
    {
        get
        {
            return value[param];
        }
    }

    public static float Min(TowerParams param)
    {
        return towersConfig.value[param].x;
    }

    public static float Max(TowerParams param)
    {
        return towersConfig.value[param].y;
    }

    /// <summary>
    /// Rotation speed 225 gives (225 - 150) / 150 = 0.5 and speed 300 gives 1; the result is not
    /// clamped.
    /// </summary>
    public static float Koef(TowerParams param, float f)
    {
         return (f - Min(param)) / (Max(param) - Min(param));
    }
}
