/*
 * Applies a configurable impact to enemies or towers: damage plus Burning, LowDefence, Slow and
 * Stun effects to enemies, or the Baff ability to towers. It can run once after a start delay,
 * repeatedly speedAttack times per second, or whenever another script calls ApplyImpacts.
 * ApplyImpacts picks the enemy or tower path from targetTag. Each path can scale radius and
 * strengths by a percentage, gathers targets from the scene-wide enemy dictionary or tower list,
 * and scales effects by a distance-based power factor. It then spawns FxImpacts per target or once
 * at this object. Update can also pull objects carrying the matching tag toward this object every
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



[AddComponentMenu("Tower Defence/Other/Свойство воздействий")] //  adding to menu

public class PropertySkill : MonoBehaviour
{
    public GameObject FxImpacts;
    public bool doOnStart;
    /// <summary>
    /// When true, distance falloff is off (power stays 1) and FxImpacts is spawned on each target
    /// instead of once at this object.
    /// </summary>
    public bool applyEveryTarget;

    /// <summary>
    /// Chooses whether per-target FX spawn at the target's root or its own transform; on the tower
    /// path it only changes which rotation is used.
    /// </summary>
    public bool createExspolisionInRoot;
    public bool attractionTarget;
    /// <summary>
    /// Selects the ApplyImpacts path, and in Update it is compared by name with collider tags, so
    /// the tag string must equal the enum member's name.
    /// </summary>
    public EnumTargetsTag targetTag;

    public float timeStartWaint;
    public float speedAttack;
    float timeDelayAttack;
    float lastShotTime;

    public float speedAttractionTarget = 1;

    public float radius = 2;

    /// <summary>
    /// When true, every enemy or tower in the scene is hit regardless of radius, and no falloff is
    /// applied.
    /// </summary>
    public bool isRadiusAllTargets;

    public float damage = 10;

    public TypeElement typeElement;

    [SerializeField()]
    AbilitiesSetting abilities;

    public GameObject target;

    /// <summary>
    /// Damage and Burning power are converted with DigMetods.PercentToNumber against each
    /// receiver's startHP.
    /// </summary>
    public bool isDamageInPercent;

    public bool isUseVibrate;

    IEnumerator Start()
    {
        // The interval is fixed here, so later speedAttack changes only toggle repeating. Example:
        // 4 gives 0.25 s.
        if (speedAttack > 0)
            timeDelayAttack = 1 / speedAttack;
        // An area effect drops any inspector-assigned target; it is set again only when an apply
        // method receives an explicit target.
        if (radius > 0)
            target = null;

        yield return new WaitForSeconds(timeStartWaint);
        if (doOnStart)
        {
            // Called with no target, so with radius 0 nothing is hit and only the centred FX can
            // appear.
            ApplyImpacts();
        }
    }

    void Update()
    {

        if (speedAttack > 0)
        {
            // Uses PauseManager.time; lastShotTime starts at 0, so the first repeat fires once
            // that clock passes timeDelayAttack.
            if (lastShotTime + timeDelayAttack < PauseManager.time)
            {
                lastShotTime = PauseManager.time;
                ApplyImpacts();
            }
        }

        if (attractionTarget)
        {
            Collider[] targetInAttraction = Physics.OverlapSphere(transform.position, radius);
            foreach (var a in targetInAttraction)
            {
                float power = 1;

                // Falloff uses DigMetods.Upend of distance over radius; with applyEveryTarget
                // every matching object moves at full speed.
                if (applyEveryTarget == false)
                    power = DigMetods.Upend(Vector3.Distance(a.transform.position, transform.position) / radius);

                if (a.tag.ToString() == targetTag.ToString())
                {
                    Vector3 dir = gameObject.transform.position - a.transform.root.position;
                    // Moves the collider's root transform, so the whole hierarchy is pulled,
                    // scaled by Time.deltaTime.
                    a.transform.root.position += dir.normalized * speedAttractionTarget * Time.deltaTime * power;
                }
            }
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Impacts_Gizmo.png", false);
    }

    /// <summary>
    /// targetObject is looked up as AI_Enemy or AI_Tower; any other targetTag value does nothing.
    /// </summary>
    public void ApplyImpacts(GameObject targetObject = null, float percentUpParametrs = 0)
    {
        if (targetTag == EnumTargetsTag.A_Enemy)
        {
            ApplyDamageImpacts((targetObject != null) ? targetObject.GetComponent<AI_Enemy>() : null, percentUpParametrs);
        }
        if (targetTag == EnumTargetsTag.I_Tower)
        {
            ApplyBaffImpacts((targetObject != null) ? targetObject.GetComponent<AI_Tower>() : null, percentUpParametrs);
        }
    }

    public void ApplyDamageImpacts(AI_Enemy enemyTarget, float percentUpParametrs = 0) // Метод для нанесения воздействий по цели
    {
        if (isUseVibrate)
            Handheld.Vibrate();

        if (enemyTarget != null)
            target = enemyTarget.gameObject;


        // Local copies let percentUpParametrs scale this application's radius and damage without
        // changing the radius and damage fields.
        float radius_ = radius;
        float damage_ = damage;
        AbilitiesSetting abilities_ = abilities;

        if (percentUpParametrs > 0)
        {
            // Example: percentUpParametrs 50 gives p = 1.5, so radius 2 becomes 3, damage 10
            // becomes 15, and the four ability entries are multiplied by 1.5.
            float p = percentUpParametrs / 100 + 1;
            radius_ = radius * p;
            damage_ = damage * p;
            abilities_[Abilities.Burning] *= p;
            abilities_[Abilities.LowDefence] *= p;
            abilities_[Abilities.Slow] *= p;
            abilities_[Abilities.Stun] *= p;
        }

        List<AI_Enemy> targets = new List<AI_Enemy>();

        if (isRadiusAllTargets)
            targets.AddRange(AI_Enemy.listEnemyInScene.Values);

        if (isRadiusAllTargets == false)
        {
            // Only enemies whose root lies within the scaled radius are collected; a negative
            // radius collects none.
            if (radius_ > 0)
            {
                foreach (AI_Enemy a in AI_Enemy.listEnemyInScene.Values)
                {
                    if (Vector3.Distance(transform.position, a.root.position) <= radius_)
                    {
                        targets.Add(a);
                    }
                }
            }

            // Radius exactly 0 means single target: only enemyTarget, which the loop skips when it
            // is null.
            if (radius_ == 0)
            {
                targets.Add(enemyTarget);
            }
        }

        // power is declared outside the loop and stays 1 unless the falloff condition holds, in
        // which case it is recomputed per target.
        float power = 1;

        foreach (AI_Enemy t in targets)
        {
            if (t == null) continue;

            // Falloff applies only to area hits with no explicit target and without
            // isRadiusAllTargets.
            if (applyEveryTarget == false && enemyTarget == null && isRadiusAllTargets == false)
                power = DigMetods.Upend(Vector3.Distance(t.root.position, transform.position) / radius_);

            DamageReceiver dmgR = t.damageReceiver;

            float val;
            // Нанесение урона
            val = damage_ * power;

            if (isDamageInPercent)
                dmgR.ApplyDamage(DigMetods.PercentToNumber(val, dmgR.startHP), typeElement);
            else
                dmgR.ApplyDamage(val, typeElement);  // Нанесение урона

            // Наложение поджога
            val = abilities_[Abilities.Burning].power * power;
            // Burning is applied only when its time is positive.
            if (isDamageInPercent && abilities_[Abilities.Burning].time > 0)
                dmgR.ApplyBurning(abilities_[Abilities.Burning].time, DigMetods.PercentToNumber(val, dmgR.startHP));
            else if (abilities_[Abilities.Burning].time > 0)
                dmgR.ApplyBurning(abilities_[Abilities.Burning].time, val);

            // Снижение брони
            if (abilities_[Abilities.LowDefence].time > 0)
                dmgR.ApplyLoweringProtection(abilities_[Abilities.LowDefence].time * power, abilities_[Abilities.LowDefence].power * power);
            // Замедление
            if (t != null)
            {
                // LowDefence and Slow scale both duration and strength by power; Stun below scales
                // only its duration.
                if (abilities_[Abilities.Slow].time > 0)
                    t.ApplySlowMowe(abilities_[Abilities.Slow].time * power, abilities_[Abilities.Slow].power * power);
            }

            // Оглушение
            if (t != null)
            {
                // Stun needs a positive time and a DigMetods.RandomUse success for the chance
                // truncated to an int.
                if (abilities_[Abilities.Stun].time > 0 && DigMetods.RandomUse((int)abilities_[Abilities.Stun].chance))
                    t.ApplyStun(abilities_[Abilities.Stun].time * power);
            }

            if (applyEveryTarget && FxImpacts != null)
            {
                if (createExspolisionInRoot)
                {
                    Instantiate(FxImpacts, t.root.position, t.root.rotation);
                }
                else
                {
                    Instantiate(FxImpacts, t.transform.position, t.transform.rotation);
                }
            }
        }

        // Emit FX
        if (!applyEveryTarget && FxImpacts != null)
            Instantiate(FxImpacts, transform.position, transform.rotation);
    }

    /// <summary>
    /// Tower counterpart driven only by the Baff ability; target gathering, falloff and FX follow
    /// the enemy rules, using AI_Tower.Towers and tower transforms.
    /// </summary>
    public void ApplyBaffImpacts(AI_Tower towerTarget = null, float percentUpParametrs = 0) // Метод для нанесения воздействий по цели
    {
        if (isUseVibrate)
            Handheld.Vibrate();

        if (towerTarget != null)
            target = towerTarget.gameObject;

        float radius_ = radius;
        // Baff is scaled by the same 1 + percent/100 factor as the radius, e.g. 20 percent gives
        // 1.2.
        Ability baff = abilities[Abilities.Baff];
        if (percentUpParametrs > 0)
        {
            radius_ = radius * (percentUpParametrs / 100 + 1);
            baff *= percentUpParametrs / 100 + 1;
        }

        List<AI_Tower> targets = new List<AI_Tower>();

        if (isRadiusAllTargets)
            targets.AddRange(AI_Tower.Towers);

        if (isRadiusAllTargets == false)
        {
            if (radius_ > 0)
            {
                foreach (AI_Tower a in AI_Tower.Towers)
                {
                    if (Vector3.Distance(transform.position, a.transform.position) <= radius_)
                    {
                        targets.Add(a);
                    }
                }
            }

            if (radius_ == 0)
            {
                targets.Add(towerTarget);
            }
        }

        float power = 1;

        foreach (AI_Tower t in targets)
        {
            if (t == null) continue;

            // As on the enemy path, falloff applies only to area buffs with no explicit target.
            if (applyEveryTarget == false && towerTarget == null && isRadiusAllTargets == false)
                power = DigMetods.Upend(Vector3.Distance(t.transform.position, transform.position) / radius_);

            // Наложение бафа
            if (baff.time > 0)
                t.ApplyBaff(baff.time * power, baff.power * power);

            if (applyEveryTarget && FxImpacts != null)
            {
                if (createExspolisionInRoot)
                {
                    Instantiate(FxImpacts, t.transform.position, t.transform.root.rotation);
                }
                else
                {
                    Instantiate(FxImpacts, t.transform.position, t.transform.rotation);
                }
            }
        }

        // The centred FX is emitted even when no tower was in range.
        if (applyEveryTarget == false && FxImpacts != null)
        {
            Instantiate(FxImpacts, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Replaces the ability values that later ApplyImpacts calls use.
    /// </summary>
    public void SetAbilitySettings(AbilitiesSetting _abilities)
    {
        abilities = _abilities;
    }
}
