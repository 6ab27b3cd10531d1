/*
 * Serializable mine-system settings layered on the shared defender fields: movement speeds, mine
 * count, radii, timing, height, minimum spacing, and string paths for sounds, the mine prefab and
 * the explosion effect. Every field is set in the Inspector and read through a getter-only
 * property, so nothing in this class changes the values at runtime.
 */
using UnityEngine;
using System;

[Serializable]
public class MineSystemInformation : DefenderInformation 
{
    [SerializeField]
    private float flySpeed;
    
    [SerializeField]
    private float accelerationSpeed;
    
    [SerializeField]
    private int minesInSystems;

    [SerializeField]
    private float damageRadius;

    [SerializeField]
    private int minimumEnemyCountToAttack;
    
    [SerializeField]
    private float minesStayRadius;
    
    [SerializeField]
    private float prepareToAttackTime;

    [SerializeField]
    private float minesActivateRadius;

    [SerializeField]
    private float heightAboutDefenderObject;

    /// <summary>
    /// Sounds, the prefab and the effect are referenced by path strings rather than asset
    /// references. A moved or renamed asset therefore shows no error in the Inspector.
    /// </summary>
    [SerializeField]
    private string sleepSoundPath;

    [SerializeField]
    private string prepairToAttackSoundPath;

    [SerializeField]
    private float minDistanseBettweenMines;

    [SerializeField]
    private string pathToMinePrefab;

    [SerializeField]
    private string pathToExplosionEffect;


    public float DamageRadius { get { return this.damageRadius; } }

    public float FlySpeed { get { return this.flySpeed; } }

    public float AccelerationSpeed { get { return this.accelerationSpeed; } }

    public float MinesStayRadius { get { return this.minesStayRadius; } }

    public int MinesInSystems { get { return this.minesInSystems; } }

    public int MinimumEnemyCountToAttack { get { return this.minimumEnemyCountToAttack; } }

    public float PrepareToAttackTime { get { return this.prepareToAttackTime; } }

    public float MinesActivateRadius { get { return this.minesActivateRadius; } }
        
    public string SleepSoundPath { get { return this.sleepSoundPath; } }

    /// <summary>
    /// The property and the serialized field are spelled differently. Renaming the field would drop
    /// values already saved in scenes and assets.
    /// </summary>
    public string PrepareToAttackSoundPath { get { return this.prepairToAttackSoundPath; } }

    /// <summary>
    /// The same applies here: the field name is what Unity stores, so change only the property
    /// name.
    /// </summary>
    public float MinDistanceBetweeneMines { get { return this.minDistanseBettweenMines; } }

    public string PathToMinePrefab { get { return this.pathToMinePrefab; } }

    public string PathToExplosionEffect { get { return this.pathToExplosionEffect; } }

    public float HeightAboutDefenderObject { get { return this.heightAboutDefenderObject; } }
}
