/*
 * Moves one enemy along a route and, once the route is used up, attacks the defended object at a
 * fixed interval. Awake registers the component in a static dictionary keyed by GameObject
 * instance ID and counts game monsters, and OnDestroy undoes both. Start works out the attack
 * interval, falls back to the parent as root, and asks MarshrutMaster for a path. Update then
 * walks from point to point or attacks, and ends any stun or slow whose time has passed. Both
 * effects work by rewriting speedMove, timed against PauseManager.time, while AnimatorState writes
 * state values 1, 2 and 3 and the matching animator speeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Tower Defence/Monster/AI_Enemy")]
public class AI_Enemy : MonoBehaviour, IDamaged
{

    /// <summary>
    /// Raised in Awake only for enemies with isGameMonster set, and lowered in RemoveMeFromArray
    /// for the same enemies.
    /// </summary>
    public static int countGameEnemys = 0;

    /// <summary>
    /// Raised from OnDeath, and only for game monsters.
    /// </summary>
    public static event Action EnemyKilled = null;

    #region Properties

    /// <summary>
    /// Keys are GameObject instance IDs, so a second Add with the same ID throws.
    /// MinesEnemyDetector scans this dictionary to find targets.
    /// </summary>
    public static Dictionary<int, AI_Enemy> listEnemyInScene { get; private set; }

    static AI_Enemy()
    {
        listEnemyInScene = new Dictionary<int, AI_Enemy>();
    }

    public Transform root;

    private Vector3 nowPointToMowe;

    private float timeLastAttack;

    public float damage;

    /// <summary>
    /// Index into arrPointsMarshrut; when it equals the array length the route is finished and
    /// Update attacks instead.
    /// </summary>
    public int indexPointToMove;

    public bool isStuning;

    private float timeStuning;

    private float timeStartStuning;

    public bool isSlowMove;

    private float timeStartSlowMove;

    private float timeSlowMove;

    private float startSpeedMove;

    private float slowSpeedMove;

    public float speedAttack = 1f;

    public float timeWaintToAttack = 1f;

    public float speedMove = 1f;

    /// <summary>
    /// The distance covered in one frame, used as the arrival threshold. For example, speedMove 2
    /// at deltaTime 0.02 gives 0.04 units.
    /// </summary>
    private float minDistanceToPoint
    {
        get
        {
            return speedMove * Time.deltaTime;
        }
    }

    public float speedAnimMove = 1f;

    public float speedAnimAttack = 1f;

    public Animator animator;

    public Transform CachedTransform;

    public DamageReceiver damageReceiver { get; private set; }

    [SerializeField]
    private Transform headerAnchorTransform = null;

    [SerializeField]
    private bool isGameMonster = true;

    MobHeader header = null;

    private float animationSpeed;

    #endregion

    #region  Animator_state 

    private int _animatorState = -1;

    /// <summary>
    /// The setter ignores unchanged values, so the animator parameter and speed are written only on
    /// a transition. A speed change inside one state does not reach the animator until the next
    /// transition.
    /// </summary>
    private int AnimatorState
    {
        get { return _animatorState; }
        set
        {
            if (_animatorState == value)
            {
                return;
            }
            _animatorState = value;
            animator.SetInteger("state", _animatorState);

            switch (value)
            {
                case 1:
                    // For example, speedMove 2, speedAnimMove 1 and root scale 2 give an animator
                    // speed of 1.
                    animator.speed = (speedMove * speedAnimMove) / root.localScale.x;

                    break;

                case 2:
                    break;

                case 3:
                    // For example, speedAnimAttack 1 and root scale 2 give 1 / (2 / 2) = 1.
                    animator.speed = speedAnimAttack / (root.localScale.x / 2);
                    break;
                default:
                    break;

            }
        }
    }

    #endregion



    void Awake()
    {
        // The health header is created only when an anchor is assigned, which is why Damage and
        // ApplyAbility check it for null.
        if (headerAnchorTransform != null)
        {
            header = ResourceLoader.Instantiate<MobHeader>("Monsters/Header/MobHeader");
            header.transform.parent = this.headerAnchorTransform;
            header.transform.localPosition = Vector3.zero;
        }

        CachedTransform = this.transform;
        damageReceiver = GetComponent<DamageReceiver>();
        damageReceiver.Init(this);
        listEnemyInScene.Add(gameObject.GetInstanceID(), this);

        if (isGameMonster)
        {
            countGameEnemys++;
        }

        if (damageReceiver)
        {
            damageReceiver.E_Death += OnDeath;
        }
    }

    /// <summary>
    /// Saves the animator speed and freezes it while disabled, and OnEnable restores it. On the
    /// first enable animationSpeed is still 0, so the animator stays frozen until AnimatorState
    /// sets a speed.
    /// </summary>
    void OnDisable()
    {
        this.animationSpeed = this.animator.speed;

        this.animator.speed = 0;
    }

    void OnEnable()
    {
        this.animator.speed = this.animationSpeed;
    }

    void Start()
    {
        // For example, speedAttack 2 gives 0.5 s between attacks.
        timeWaintToAttack = 1 / speedAttack;


        //Если нет корня объекта вычисляем его
        if (root == null)
        {
            root = transform.parent;
        }

        //=========== Устанавливаем путь и сквозную точку для поиска пути 
        FindPatch();

        // Captured after Start so that both slow and stun can restore the base speed.
        this.startSpeedMove = this.speedMove;
    }

    /// <summary>
    /// Empty until FindPatch runs in Start, so Update does nothing before then.
    /// </summary>
    Vector3[] arrPointsMarshrut = new Vector3[0];
    void Update()
    {
        //============== Двигаемся 
        if (arrPointsMarshrut.Length > 0)
        {
            //== Если есть куда
            if (indexPointToMove != arrPointsMarshrut.Length)
            {
                Move();
            }//== Иначе пытаемся атаковать
            else
            {
                Attack();
            }
        }

        // A stun that ends returns to the slow speed while a slow runs, else to the base speed.
        if (isStuning && PauseManager.time > timeStartStuning + timeStuning)
        {
            isStuning = false;

            this.speedMove = isSlowMove ? this.slowSpeedMove : this.startSpeedMove;
        }

        // If a slow ends during a stun, speedMove returns to base, but Move still does not
        // translate because it checks isStuning.
        if (isSlowMove && PauseManager.time > timeStartSlowMove + timeSlowMove)
        {
            isSlowMove = false;

            this.speedMove = this.startSpeedMove;
        }

    }

    #region Работа с анимацией и скоростью

    //== Двигаемся
    private void Move()
    {
        // On reaching the last point the method returns without moving, and the next Update calls
        // Attack.
        if (Vector3.Distance(root.position, nowPointToMowe) < minDistanceToPoint)
        {
            indexPointToMove++;
            if (indexPointToMove == arrPointsMarshrut.Length)
            {
                return;
            }
            else
            {
                nowPointToMowe = arrPointsMarshrut[indexPointToMove];
                // Turns root so that the local-z Translate below heads straight at the new point.
                root.LookAt(nowPointToMowe);
            }
        }

        if (!isStuning)
        {
            root.Translate(0f, 0f, speedMove * Time.deltaTime);

            this.AnimatorState = 1;
        }
        else
        {
            this.AnimatorState = 2;
        }
    }

    //== Атакуем
    private void Attack()
    {
        // Attacks once more than timeWaintToAttack has passed since the last attack.
        // timeLastAttack starts at 0, so the first attack comes as soon as game time exceeds the
        // interval.
        if (PauseManager.time - timeWaintToAttack > timeLastAttack && !isStuning)
        {
            this.AnimatorState = 3;
            timeLastAttack = PauseManager.time;

            DefenderObject.ApplyEnemyDamage(damage, this);
        }
    }

    #endregion

    private void FindPatch()
    {
        // Returns the route points and, through the out parameter, the index to start from.
        arrPointsMarshrut = MarshrutMaster.GetBestPatch(root.position, out indexPointToMove);

        nowPointToMowe = arrPointsMarshrut[indexPointToMove];
        root.LookAt(nowPointToMowe);
    }

    public void ApplySlowMowe(float time, float percentSlow)
    {
        // For example, startSpeedMove 4 with 25 percent gives 3. The slow applies only if it is no
        // faster than the current speed, so during a stun (speed 0) only a 100 percent slow is
        // accepted.
        float newSpeed = this.startSpeedMove - this.startSpeedMove * (percentSlow / 100);

        if (newSpeed <= this.speedMove)
        {
            this.timeStartSlowMove = PauseManager.time;
            this.timeSlowMove = time;

            this.speedMove = this.slowSpeedMove = newSpeed;
            this.isSlowMove = true;
        }
    }

    public void ApplyStun(float time)
    {
        // Compares the time left on the current stun with the new duration. For example, a 3 s
        // stun started 1 s ago has 2 s left, so ApplyStun(1.5) is ignored and ApplyStun(2.5)
        // restarts it.
        if (timeStuning - (PauseManager.time - timeStartStuning) < time)
        {
            this.timeStartStuning = PauseManager.time;
            this.timeStuning = time;

            this.speedMove = 0f;
            this.isStuning = true;

            ApplyAbility(Abilities.Stun, time);
        }
    }

    //== Выход из массива монстров
    public void RemoveMeFromArray()
    {
       
        AI_Enemy temAI_Enemy;

        // Reads the entry that Awake added for this GameObject.
        listEnemyInScene.TryGetValue(gameObject.GetInstanceID(), out temAI_Enemy);
        if (temAI_Enemy.isGameMonster)
        {
            countGameEnemys--;
        }
        listEnemyInScene.Remove(gameObject.GetInstanceID());
    }

    public float GetDistanceToNextMovePoint()
    {
        return Vector3.Distance(CachedTransform.position, nowPointToMowe);
    }

    private void OnDeath()
    {
        if (isGameMonster && EnemyKilled != null)
        {
            EnemyKilled();
        }
    }

    /// <summary>
    /// Unsubscribes from the death event, then deregisters the enemy and adjusts the count.
    /// </summary>
    private void OnDestroy()
    {
        if (damageReceiver)
        {
            damageReceiver.E_Death -= OnDeath;
        }

        RemoveMeFromArray();
    }

    #region IDamaged Implementation

    public void Damage(float startHp, float resultHp)
    {
        if (header != null)
        {
            // For example, startHp 100 and resultHp 25 give 0.25.
            header.SetDamagePercent(resultHp / startHp);
        }
    }

    public void ApplyAbility(Abilities ability, float duration)
    {
        if (header != null)
        {
            header.SwitchAbilities(ability, duration);
        }
    }

    #endregion
}
