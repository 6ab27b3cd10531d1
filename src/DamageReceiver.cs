/*
 * Tracks a monster's hit points and applies elemental and defence modifiers to incoming damage. It
 * also runs two timed effects, burning and lowered defence, which Update drives from
 * PauseManager.time. Init must supply the IDamaged receiver before any damage arrives, since every
 * hit and effect reports to it. Start records the inspector HP and defence as the baselines for
 * coeff_HP and for restoring defence. When HP reaches zero it raises E_Death, spawns the corpse
 * and destroys the parent object.
 */
using UnityEngine;

[AddComponentMenu("Tower Defence/Monster/DamageReceiver")]
public class DamageReceiver : MonoBehaviour
 {

    [System.NonSerialized]
    public float startHP = 100;
    public event System.Action E_Death;

    public GameObject pointGuiHp;
    public GameObject corseBody;

    public TypeElement vulnerability;
    public TypeElement resistance;

    public bool isBurning;
    float lastHitBurning = -1;
    float damageBurning;
    float timeStartBurning;
    float timeBurning;

    public bool isLoweringProtection;
    float timeStartLoweringProtection;
    float startDefence;
    float timeLoweringProtection;

    public float precentDefence = 50;

    float influenceElements = 2;

    public float HP = 100;

    IDamaged iDamaged;

    public float coeff_HP
    {
        get
        {
            if (HP > 0)
            {
                return HP / startHP;
            }
            return 0;
        }
    }
	public void Init (IDamaged iDamaged) {
		this.iDamaged = iDamaged;
	}
	void Start () {
        startDefence = precentDefence;
        startHP = HP;
    }

    void Update()
    {
        // Burning ticks at most once per second of PauseManager time, and its fire damage goes
        // through the same element and defence rules as any hit.
        if (isBurning && PauseManager.time > lastHitBurning + 1)
        {
            lastHitBurning = PauseManager.time;
            ApplyDamage(damageBurning, TypeElement.fire);
        }
        if (isBurning && PauseManager.time > timeStartBurning + timeBurning)
        {
            isBurning = false;
        }
        if (isLoweringProtection && PauseManager.time > timeStartLoweringProtection + timeLoweringProtection)
        {
            isLoweringProtection = false;
            precentDefence = startDefence;
        }
    }

    public void ApplyDamage(float damage, TypeElement typeElement)
    {
        // Hits on an already dead receiver are ignored, so Death runs once.
        if (HP <= 0)
            return;

        var numValueDamage = 0f;

        // Vulnerability doubles damage and resistance halves it, since influenceElements is 2,
        // while unrelated elements pass unchanged. Neutral damage is checked first, so it is never
        // scaled.
        if (typeElement == TypeElement.nothing)
            numValueDamage = damage;
        else if (typeElement == vulnerability)
            numValueDamage = damage * influenceElements;
        else if (typeElement == resistance)
            numValueDamage = damage / influenceElements ;
        else
            numValueDamage = damage;

        numValueDamage *= DigMetods.Upend(precentDefence, 100) / 100;

        HP -= numValueDamage;
		if (HP <= 0) {
			Death();
		}
        iDamaged.Damage(startHP, HP);
    }

    void Death()
    {
        if (E_Death != null)
            E_Death();
        Instantiate(corseBody, transform.parent.position, transform.parent.rotation);
        Destroy(transform.parent.gameObject);
    }

    public void ApplyBurning(float time, float damage)
    {
        var numDamageBonus = time * damage;

        // A new burn replaces the current one only if its total damage is at least what remains of
        // the current burn. With 2 s left at 5 per tick the remainder is 10, so 3 s at 4 (12)
        // replaces it but 1 s at 8 does not.
        var normalTime = timeBurning - (PauseManager.time - timeStartBurning);

        if (normalTime * damageBurning <= numDamageBonus)
        {
            isBurning = true;
            damageBurning = damage;
            timeStartBurning = PauseManager.time;
            timeBurning = time;
        }
        iDamaged.ApplyAbility(Abilities.Burning, time);
    }
    public void ApplyLoweringProtection(float time, float percentLowering)
    {
        // Lowering is measured from the starting defence, not the current one: 50 defence lowered
        // by 40 percent targets 30. It applies only if that is not above the current defence, so a
        // weaker overlapping effect leaves the stronger one in place.
        var needProtect = startDefence - startDefence * percentLowering / 100;
        if (needProtect <= precentDefence)
        {
            timeStartLoweringProtection = PauseManager.time;
            timeLoweringProtection = time;
            precentDefence = needProtect;
            isLoweringProtection = true;
        }
        iDamaged.ApplyAbility(Abilities.LowDefence, time);
    }
}
