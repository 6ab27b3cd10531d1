/*
 * Serializable drone settings built on the shared defender fields: a damage-in-percent flag, an
 * abilities block and seven float tuning values with defaults. The floats have no individual
 * properties and are read through one indexer keyed by DronParams.
 */
using System;
using UnityEngine;

[Serializable]
public class DronInformation : DefenderInformation
{
    [SerializeField]
    private bool damageInPercent;

    [Header("Взаимодействия")]
    [SerializeField]
    private AbilitiesSetting abilities;

    [Header("настройки дрона")]
    [SerializeField]
    private float flySpeed = 5f;

    [SerializeField]
    private float rotationSpeed = 100f;

    [SerializeField]
    private float blockAngle = 5f;
    
    [SerializeField]
    private float visibleDistance = 6f;
    
    [SerializeField]
    private float waitTime = 2f;

    [SerializeField]
    private float damage = 10f;

    [SerializeField]
    private float attackSpeed = 10f;

    public bool DamageInPercent { get { return this.damageInPercent; } }

    /// <summary>
    /// Maps each DronParams member to its field. An unmapped value logs an error and returns 0, so
    /// a new enum member needs a case here or callers quietly get zero.
    /// </summary>
    public float this[DronParams param] {
        get {
            switch (param) {
                case DronParams.FlySpeed:
                    return flySpeed;

                case DronParams.RotationSpeed:
                    return rotationSpeed;

                case DronParams.BlockAngle:
                    return blockAngle;

                case DronParams.VisibleDistance:
                    return visibleDistance;

                case DronParams.WaitTime:
                    return waitTime;

                case DronParams.Damage:
                    return damage;

                case DronParams.AttackSpeed:
                    return attackSpeed;

                default:
                    Debug.LogError("unknow parameter " + param);
                    return 0;
            }
        }
    }

    public AbilitiesSetting Abilities
    {
        get
        {
            return this.abilities;
        }
    }
}
