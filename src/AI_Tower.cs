// The game's tower turret AI (targeting, rotation, attack) on the tower prefabs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tower AI. Only the members its callers compile against so far; the behaviour is not filled in
/// yet.
/// </summary>
public class AI_Tower : MonoBehaviour
{
    /// <summary>
    /// How a tower picks its target (TowerInformation.typeSearchTarget).
    /// </summary>
    public enum TypeSearchTarget
    {
        nearest,
        first,
        random
    }

    /// <summary>
    /// How a tower attacks (TowerInformation.typeAttackTower).
    /// </summary>
    public enum TypeAttackTower
    {
        projectile,
        ray,
        area,
        none
    }

    /// <summary>
    /// The towers in play (targets of buffs).
    /// </summary>
    public static readonly List<AI_Tower> Towers = new List<AI_Tower>();

    /// <summary>
    /// Attacks per second.
    /// </summary>
    public float speedAttack = 1f;

    protected Animation cachedAnimation;

    [SerializeField]
    protected AnimationClip animationBuild;

    /// <summary>
    /// Seconds between attacks.
    /// </summary>
    protected float waintAttack;

    /// <summary>
    /// Time.time of the last attack.
    /// </summary>
    protected float timeLastShot;

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Buff of power percent for time seconds. Not filled in yet.
    /// </summary>
    public void ApplyBaff(float time, float power)
    {
    }

    protected void PlayAnimationAttack()
    {
    }
}
