// The game's tower turret AI (targeting, rotation, attack) on the tower prefabs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tower AI: takes its numbers from its entry in StaticBaseInformation.towers, picks an enemy in
/// range, turns to it and attacks every 1/speedAttack seconds.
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
    /// How a tower attacks (TowerInformation.typeAttackTower): projectile fires its projectile
    /// prefab at the target; ray and area apply the tower's own PropertySkills (radiusImpactDo 0
    /// hits the target only, more hits all within it around the tower); none does not attack.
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

    /// <summary>
    /// This tower's index in StaticBaseInformation.towers.
    /// </summary>
    [SerializeField]
    private int idInStaticBaseInformation;

    [SerializeField]
    private GameObject projectile;

    protected Animation cachedAnimation;

    [SerializeField]
    protected AnimationClip animationBuild;

    [SerializeField]
    protected AnimationClip animationAttack;

    protected TowerInformation info;

    protected AI_Enemy target;

    /// <summary>
    /// Seconds between attacks.
    /// </summary>
    protected float waintAttack;

    /// <summary>
    /// Time.time of the last attack.
    /// </summary>
    protected float timeLastShot;

    private float baffPower;

    private float timeEndBaff;

    protected virtual void Awake()
    {
        info = StaticBaseInformation.instance.towers[idInStaticBaseInformation];
        speedAttack = info.speedAttack;
        cachedAnimation = GetComponent<Animation>();
        SetupImpacts(gameObject);
    }

    void Start()
    {
        // speedAttack may have been changed after Instantiate (SuperBot), so the interval is taken
        // here.
        waintAttack = 1 / speedAttack;
        if (cachedAnimation && animationBuild)
            cachedAnimation.Play(animationBuild.name);
    }

    void OnEnable()
    {
        Towers.Add(this);
    }

    void OnDisable()
    {
        Towers.Remove(this);
    }

    protected virtual void Update()
    {
        if (info.typeAttackTower == TypeAttackTower.none)
            return;
        if (cachedAnimation && animationBuild)
            if (cachedAnimation.IsPlaying(animationBuild.name))
                return;

        if (target == null || !InRange(target))
            target = FindTarget();
        if (target == null)
            return;

        if (info.isRotation)
        {
            Vector3 direction = target.transform.position - transform.position;
            direction.y = 0;
            if (direction != Vector3.zero)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), info.speedRotation * Time.deltaTime);
        }

        if (Time.time - waintAttack > timeLastShot)
        {
            timeLastShot = Time.time;
            PlayAnimationAttack();
            Attack();
        }
    }

    /// <summary>
    /// Buff of power percent for time seconds: attacks meanwhile are raised by that percent.
    /// </summary>
    public void ApplyBaff(float time, float power)
    {
        baffPower = power;
        timeEndBaff = Time.time + time;
    }

    protected void PlayAnimationAttack()
    {
        if (cachedAnimation && animationAttack)
            cachedAnimation.Play(animationAttack.name);
    }

    private int PercentUp
    {
        get { return Time.time < timeEndBaff ? (int)baffPower : 0; }
    }

    private void Attack()
    {
        if (info.typeAttackTower != TypeAttackTower.projectile)
        {
            foreach (PropertySkill skill in GetComponentsInChildren<PropertySkill>())
                skill.ApplyDamageImpacts(target, PercentUp);
            return;
        }

        GameObject shot = Instantiate(projectile, transform.position, transform.rotation) as GameObject;
        SetupImpacts(shot);
        I_Projectile bullet = shot.GetComponent<I_Projectile>();
        if (bullet != null)
        {
            bullet.speedMove = info.speedMoveProjectile;
            bullet.isParabolicMovement = info.isParabolicProjectile;
            bullet.SetTarget(target);
            if (PercentUp > 0)
                bullet.ChangeParametrsUp(PercentUp);
        }
        ChainLightning lightning = shot.GetComponent<ChainLightning>();
        if (lightning != null)
        {
            lightning.SetTarget(target.gameObject);
            if (PercentUp > 0)
                lightning.ChangeParametrsUp(PercentUp);
        }
    }

    /// <summary>
    /// Gives the PropertySkills under obj this tower's damage, element, radius and abilities.
    /// </summary>
    private void SetupImpacts(GameObject obj)
    {
        foreach (PropertySkill skill in obj.GetComponentsInChildren<PropertySkill>())
        {
            skill.damage = info.damage;
            skill.typeElement = info.element;
            skill.radius = info.radiusImpactDo;
            skill.isDamageInPercent = info.isDamageInPercent;
            skill.SetAbilitySettings(info.abilities);
        }
    }

    private bool InRange(AI_Enemy enemy)
    {
        return Vector3.Distance(transform.position, enemy.transform.position) <= info.distanceAttack;
    }

    private AI_Enemy FindTarget()
    {
        List<AI_Enemy> inRange = new List<AI_Enemy>();
        foreach (AI_Enemy enemy in AI_Enemy.listEnemyInScene.Values)
            if (enemy != null && InRange(enemy))
                inRange.Add(enemy);
        if (inRange.Count == 0)
            return null;

        switch (info.typeSearchTarget)
        {
            case TypeSearchTarget.random:
                return inRange[Random.Range(0, inRange.Count)];
            case TypeSearchTarget.first:
                // The one furthest along its route: the highest next point, then the nearest to it.
                AI_Enemy first = inRange[0];
                foreach (AI_Enemy enemy in inRange)
                    if (enemy.indexPointToMove > first.indexPointToMove || (enemy.indexPointToMove == first.indexPointToMove
                        && enemy.GetDistanceToNextMovePoint() < first.GetDistanceToNextMovePoint()))
                        first = enemy;
                return first;
            default:
                AI_Enemy nearest = inRange[0];
                foreach (AI_Enemy enemy in inRange)
                    if (Vector3.Distance(transform.position, enemy.transform.position) < Vector3.Distance(transform.position, nearest.transform.position))
                        nearest = enemy;
                return nearest;
        }
    }
}
