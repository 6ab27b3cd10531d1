/*
 * A shield on the tower that absorbs damage taken by DefenderObject. Awake places it on the tower,
 * reads the HP for the bought addHp level, and starts the shield animations and sound. Each damage
 * event lowers HP and scales the shield linearly between minScale and maxScale. At zero or below
 * it raises Destroyed, resets the tower animator, plays a sound at its position and destroys
 * itself. An addHp upgrade refills it. The event subscriptions follow OnEnable and OnDisable.
 */
using UnityEngine;

public class ShieldMainTower : MonoBehaviour, IDefendSystem
{
    [SerializeField]
    Animator shieldAnimator = null;
    Animator towerAnimator = null;

    //Визуал - при срабатывании
    const string shieldActiveTrigger = "shield on";
    //Визуал - появление щита при атаке
    const string shieldAttackTrigger = "shield_attack";
    /// <summary>
    /// Tower animator bool that is set while the shield exists and cleared when it breaks.
    /// </summary>
    const string towerShieldTrigger = "shield_animation";

    [SerializeField]
    AudioClip soundOnShield = null;

    [SerializeField]
    AudioClip soundHitShield = null;

    [SerializeField]
    AudioSource audioSource = null;

    /// <summary>
    /// Remaining HP, which can go below zero on the final hit.
    /// </summary>
    float currentHP;
    int additionalHP = 100;
    float maxScale = 1;
    float minScale = 0.1f;

    public event System.Action<IDefendSystem> Destroyed = null;

    private void OnEnable()
    {
        DefenderObject.onGetDamage += DefenderObject_onGetDamage;
        DefenderObject.UpgradeStateChanged += OnUpGrade;
    }

    private void OnDisable()
    {
        DefenderObject.onGetDamage -= DefenderObject_onGetDamage;
        DefenderObject.UpgradeStateChanged -= OnUpGrade;
    }

    void Awake()
    {
        transform.position = DefenderObject.i.Tower.position;
        // The shield's starting x scale is taken as its full size.
        maxScale = transform.localScale.x;
        AddHpSystemInfo addHpSystemInfo = StaticBaseInformation.GetDefenceSystemInfo(DefenderObject.DefendSystem.addHp) as AddHpSystemInfo;
        // Starts at the bought level's addHp; additionalHP is the full value used in the scale
        // ratio.
        currentHP = addHpSystemInfo[DefenderObject.GetUpgradeState(DefenderObject.DefendSystem.addHp).Value].AddHp;
        // The cast truncates the value, for example 150.7 becomes 150.
        additionalHP = (int)currentHP;
        shieldAnimator.SetBool(shieldActiveTrigger, true);
        towerAnimator = DefenderObject.i.Tower.GetComponentInChildren<Animator>();

        if(towerAnimator != null)
        {
            towerAnimator.SetBool(towerShieldTrigger, true);
        }

        AudioData.PlayAudio(ref audioSource, soundOnShield, true);
    }


    private void DefenderObject_onGetDamage(float damageRecerved)
    {
        shieldAnimator.SetTrigger(shieldAttackTrigger);
        AudioData.PlayAudio(ref audioSource, soundHitShield, true);

        currentHP -= damageRecerved;

        // For example, currentHP 50, additionalHP 100, maxScale 1 and minScale 0.1 give 0.5 × 0.9
        // + 0.1 = 0.55; at 0 HP the scale is minScale.
        float newScale = (currentHP / additionalHP) * (maxScale - minScale) + minScale;

        transform.localScale = new Vector3(newScale, newScale, newScale);

        if (currentHP <= 0)
        {
            if (Destroyed != null)
            {
                Destroyed(this);
            }

            if (towerAnimator != null)
            {
                towerAnimator.SetBool(towerShieldTrigger, false);
            }

            // Uses the static overload at the shield's position, because this object is destroyed
            // next.
            AudioData.PlayAudio(soundOnShield, transform.position);

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// An upgrade refills the shield to the new level's full HP and full size.
    /// </summary>
    void OnUpGrade(DefenderObject.DefendSystem type, byte numberUpGRade)
    {
        if (type != DefenderObject.DefendSystem.addHp)
        {
            return;
        }

        AddHpSystemInfo addHpSystemInfo = StaticBaseInformation.GetDefenceSystemInfo(DefenderObject.DefendSystem.addHp) as AddHpSystemInfo;

        // The upgrade's level number indexes the addHp data directly.
        currentHP = addHpSystemInfo[numberUpGRade].AddHp;
        additionalHP = (int)currentHP;
        transform.localScale = new Vector3(maxScale, maxScale, maxScale);

        shieldAnimator.SetBool(shieldActiveTrigger, true);
    }

    #region IDefendSystem iplementation

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    #endregion
}
