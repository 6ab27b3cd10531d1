/*
 * Runs a tower-defence drone that patrols points at a fixed height above its tower and beams
 * nearby enemies. Each frame Update refreshes the distances, StateUpdate picks one of Wait,
 * Flying, FlyToAttack or Attack, and the matching movement or attack step runs. Separately, the
 * FindEnemy coroutine assigns the target every findEnemyInterval seconds. UpdateSettings writes
 * the combat values from the upgrade information into fields through the DronParams indexer and
 * pushes them into the PropertySkill components that deal damage. Awake subscribes to pause,
 * level-complete and upgrade events; OnDestroy removes them again before raising Destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DronController : MonoBehaviour, IDefendSystem
{
    /// <summary>
    /// Identifies this drone's system in upgrade lookups and in the UpgradeStateChanged filter.
    /// </summary>
    public readonly DefenderObject.DefendSystem DefendType;

    #region Drongettersetters
    public event Action<IDefendSystem> Destroyed;

    public Transform Tower;
    /// <summary>
    /// The tower's y, used as the plane for enemy-distance measurements; FlyHeight adds _flyHeight
    /// to it.
    /// </summary>
    private float floorHeight;
    private float FlyHeight;

    private Transform attackTarget
    {
        get
        {
            return enemy != null ? enemy.root : null;
        }
    }

    private AI_Enemy enemy;

    private byte targetPoint;

    /// <summary>
    /// Seconds spent in Wait, compared with waitTime; the State setter zeroes it on every change.
    /// </summary>
    private float _waitTime;

    private Vector3[] points;

    private byte _upgrate;
    public byte Upgrate
    {
        get { return _upgrate; }
        private set
        {
            if (_upgrate == value) { return; }
            // Caps the level at 2, so a value of 5 is stored as 2; going from 0 to 2 fires both
            // Upgrade1 and Upgrade2, and every stored change reapplies the settings.
            _upgrate = (byte)Mathf.Min(value, 2);
            if (_upgrate > 0)
            {
                animator.SetTrigger("Upgrade1");
            }
            if (_upgrate > 1)
            {
                animator.SetTrigger("Upgrade2");
            }
            UpdateSettings();
        }
    }
    [ContextMenu("UpgrateMe")]
    private void UpgrateMe()
    {
        Upgrate++;
    }

    [Space, Header("Материал")]
    [SerializeField]
    private Material material;
    [SerializeField]
    private Color initColor;
    [SerializeField]
    private Color idleColor;
    [SerializeField]
    private Color attackColor;
    /// <summary>
    /// Reads and writes the _EmissiveColor property of the assigned material; with no material it
    /// reads black and ignores writes.
    /// </summary>
    private Color MatColor
    {
        get { return material != null ? material.GetColor("_EmissiveColor") : Color.black; }
        set
        {
            if (material == null) { return; }
            material.SetColor("_EmissiveColor", value);
        }
    }

    [SerializeField, Header("Компоненты дрона")]
    private Transform attackPoint;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private List<LineRenderer> lineRenderers;
    [SerializeField]
    private List<PropertySkill> componentsImpacts;


    [SerializeField,Header("Настройка Дрона")]
    private float _flyHeight = 3;// высота полета дрона
    [SerializeField]
    private float findEnemyInterval = 1;///интервал поиска целей

    /// <summary>
    /// Starting values only; UpdateSettings overwrites them from the upgrade information.
    /// </summary>
    private float flySpeed = 5;///скорости полета
    private float rotationSpeed = 100;///скорости поворота
    private float blockAngle = 5;///угол блокировки огня
    private float visibleDistance = 6;///дальность выстрела
    private float waitTime = 2;///время ожидания при смене локации
    private float damage = 10;///урон
    /// <summary>
    /// Attacks per second: ProgrammApplyImpacts waits 1 / attackSpeed between rounds, so a value of
    /// 10 gives 0.1 seconds.
    /// </summary>
    private float attackSpeed = 10;///количество атак в секунду
    /// <summary>
    /// Maps each DronParams value to its field. The setter is private, so only UpdateSettings
    /// writes through it; an unknown value logs an error, reads as 0 and writes nothing.
    /// </summary>
    public float this[DronParams param]
    {
        get
        {
            switch (param)
            {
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
        private set
        {
            switch (param)
            {
                case DronParams.FlySpeed:
                    flySpeed = value;
                    break;
                case DronParams.RotationSpeed:
                    rotationSpeed = value;
                    break;
                case DronParams.BlockAngle:
                    blockAngle = value;
                    break;
                case DronParams.VisibleDistance:
                    visibleDistance = value;
                    break;
                case DronParams.WaitTime:
                    waitTime = value;
                    break;
                case DronParams.Damage:
                    damage = value;
                    break;
                case DronParams.AttackSpeed:
                    attackSpeed = value;
                    break;
                default:
                    Debug.LogError("unknow parameter " + param);
                    break;
            }
        }
    }
    #endregion

    private DronState _state;
    /// <summary>
    /// On leaving Attack the beam object is hidden. On every change the damage coroutine loop is
    /// stopped and the wait timer restarts.
    /// </summary>
    public DronState State
    {
        get { return _state; }
        set
        {
            if (_state == value) { return; }

            if (_state == DronState.Attack)
            {
                attackPoint.gameObject.SetActive(false);
            }
            isAttackNow = false;

            _state = value;
            _waitTime = 0;
            // Idle is true only in Wait or Flying, and only after the initial flight is over.
            animator.SetBool("Idle", (_state == DronState.Wait || _state == DronState.Flying) && !InActivation);
        }
    }

    private bool isAttackNow;
    /// <summary>
    /// Both distances start at 100 so no range or arrival test passes before Update first measures
    /// them.
    /// </summary>
    private float toEnemyDistance = 100;
    /// <summary>
    /// True during the first flight from spawn: enemy search and colour fading are skipped until
    /// StateUpdate clears it when the state first leaves Flying.
    /// </summary>
    private bool InActivation = true;
    private float toPointDistance = 100;

    public enum DronState
    {
        Wait,
        Flying,
        Attack,
        FlyToAttack,
    }





    #region Сборка компонента
    private void Awake()
    {
        // Each subscription here has a matching removal in OnDestroy.
        PauseManager.onChangePause += Paused;
        BattleManager.OnCompleteLevel += LevelCompleted;
        DefenderObject.UpgradeStateChanged += Upgrated;

        if (Tower == null)
        {
            Tower = DefenderObject.i.Tower;
        }
        if (Tower == null)
        {
            // Floor height, patrol choice and enemy ranking all read Tower, so without one the
            // drone destroys itself and skips the rest of setup.
            Destroy(gameObject);
            return;
        }

        floorHeight = Tower.position.y;
        FlyHeight = floorHeight + _flyHeight;
        // Patrol points come from the tower; only in battle levels does the drone start above the
        // camera.
        points = DefenderObject.i.GetPatrolPoints();
        // Flattens every patrol point onto the flight height so movement and arrival checks stay
        // in that plane.
        for (byte i = 0; i < points.Length; i++)
        {
            points[i].y = FlyHeight;
        }
        if (ApplicationManager.CurrentTypeLevel == TypeLevel.battle)
        {
            transform.position = new Vector3(Camera.main.transform.position.x, FlyHeight, Camera.main.transform.position.z);
        }



        // Fetches the animator, impact components and line renderers only if one of the serialized
        // references is missing.
        if (componentsImpacts == null || lineRenderers == null || animator == null)
        {
            GetComponents();
        }
    }

    private void OnEnable()
    {
        // Restarted on each enable because OnDisable stops all coroutines, including when pausing
        // disables the component.
        StartCoroutine(FindEnemy());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // Clearing the flag lets Attack start a fresh damage loop after the component is enabled
        // again.
        isAttackNow = false;
    }

    private void Start()
    {
        // Applies the saved upgrade level only if the system is active; otherwise the level is
        // left as it is.
        if (DefenderObject.GetActiveState(DefendType)) { Upgrate = DefenderObject.GetUpgradeState(DefendType).Value; }

        // Begins by heading to the patrol point nearest the tower.
        targetPoint = FindTowerPoint();
        transform.LookAt(points[targetPoint]);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.z, transform.localEulerAngles.y + 180,
            transform.localEulerAngles.z);
        InActivation = true;

        MatColor = initColor;
        // _state defaults to Wait, so this goes through the setter, which resets the wait timer
        // and the Idle flag.
        State = DronState.Flying;
        attackPoint.gameObject.SetActive(false);
        UpdateSettings();
    }

    private void Update()
    {
        // Enemy distance is measured from the drone's point projected to floor height, so flight
        // height does not count against visibleDistance.
        if (attackTarget != null)
        {
            toEnemyDistance = Vector3.Distance(GetFloorPoint(transform.position), attackTarget.position);
        }
        // Point distance is refreshed only while moving; in the other states it keeps its last
        // value.
        if (State == DronState.Flying || State == DronState.FlyToAttack)
        {
            toPointDistance = Vector3.Distance(transform.position, points[targetPoint]);
        }


        StateUpdate();
        switch (State)
        {
            case DronState.Wait:
                _waitTime += Time.deltaTime;
                break;
            case DronState.Flying:
                FlyToPoint();
                break;
            case DronState.FlyToAttack:
                RotateToTarget(attackTarget);
                FlyToPoint();
                break;
            case DronState.Attack:
                Attack();
                break;
        }

        if (!InActivation)
        {
            // Fades 10% of the remaining difference per frame, so a channel going from 0 to 1
            // reads 0.1, 0.19, 0.271; the fade speed depends on the frame rate.
            MatColor = Color.Lerp(MatColor, attackTarget != null ? attackColor : idleColor, 0.1f);
        }
    }

    private void OnDestroy()
    {
        PauseManager.onChangePause -= Paused;
        BattleManager.OnCompleteLevel -= LevelCompleted;
        DefenderObject.UpgradeStateChanged -= Upgrated;
        if (Destroyed != null)
        {
            Destroyed(this);
        }
    }

    private void Paused(bool isPause)
    {
        if (animator == null) { return; }
        // Disabling the component stops Update and, through OnDisable, every coroutine; unpausing
        // enables it again, and OnEnable restarts the enemy search.
        enabled = animator.enabled = !isPause;
    }

    private void LevelCompleted(TypeEndLevel t)
    {
        // Completing the level leaves the drone frozen, as if paused.
        Paused(true);
    }

    private void Upgrated(DefenderObject.DefendSystem system, byte up)
    {
        if (system != DefendType) { return; }
        Upgrate = up;
    }

    private void UpdateSettings()
    {
        // Copies every DronParams value from the upgrade entry for this system and level into the
        // fields, then pushes damage, attack speed, percent mode and abilities into each impact
        // component.
        DronInformation info = StaticBaseInformation.GetDefenceUpgradeInfo(DefendType, Upgrate) as DronInformation;

        DronParams[] DronParamses = (DronParams[])Enum.GetValues(typeof(DronParams));

        foreach (DronParams dParam in DronParamses)
        {
            this[dParam] = info[dParam];
        }
        foreach (var impact in componentsImpacts)
        {
            impact.isDamageInPercent = info.DamageInPercent;

            impact.damage = damage;
            impact.speedAttack = attackSpeed;
            impact.SetAbilitySettings(info.Abilities);
        }
    }
    #endregion






    #region Движение
    private void GetRandomTarget()
    {
        // The int overload of Random.Range excludes the maximum, so any patrol point can be picked,
        // the current one too.
        byte t = (byte)UnityEngine.Random.Range(0, points.Length);
        targetPoint = t;
    }

    private void FlyToPoint()
    {
        // MoveTowards never passes the point: with flySpeed 5 and deltaTime 0.02 the drone covers
        // 0.1 units a frame and lands exactly on the point.
        transform.position = Vector3.MoveTowards(transform.position, points[targetPoint], Time.deltaTime * flySpeed);
    }
    #endregion






    #region Поиск цели
    private void StateUpdate()
    {
        // Activation ends the first time the state is anything but Flying, which is when the
        // initial flight reaches its point.
        if (InActivation && State != DronState.Flying)
        {
            InActivation = false;
        }

        // Branches are checked in order and only the first match applies. An in-range target means
        // Attack, and an out-of-range one sends the drone to the patrol point nearest it. A lost
        // target ends attacking in Wait, reaching a point also means Wait, and an expired wait
        // picks a random point.
        if (attackTarget != null && toEnemyDistance <= visibleDistance)
        {
            State = DronState.Attack;
        }
        else if (attackTarget != null && toEnemyDistance > visibleDistance)
        {
            targetPoint = FindNearPoint(attackTarget.position);
            State = DronState.FlyToAttack;
        }
        else if ((State == DronState.Attack || State == DronState.FlyToAttack) && attackTarget == null)
        {
            State = DronState.Wait;
            attackPoint.gameObject.SetActive(false);
        }
        else if (State == DronState.Flying && toPointDistance < flySpeed * Time.deltaTime)
        {
            State = DronState.Wait;
        }
        else if (State == DronState.Wait && _waitTime >= waitTime)
        {
            GetRandomTarget();
            State = DronState.Flying;
        }
    }

    IEnumerator FindEnemy()
    {
        // Runs for as long as the component stays enabled, checking once per findEnemyInterval.
        while (enabled)
        {
            // A target is kept until its AI_Enemy or its root reads as null; only then is a new
            // one searched for.
            if (InActivation == false && attackTarget == null)
            {
                // Both bests start at visibleDistance, so only enemies nearer than that to the
                // tower, or within it of the drone, can be picked.
                float toTowerDistance = visibleDistance;
                float toDronDistance = visibleDistance;
                Vector3 dronPosition = GetFloorPoint(transform.position);
                AI_Enemy towerEnemy = null;
                AI_Enemy dronEnemy = null;
                foreach (var e in AI_Enemy.listEnemyInScene.Values)
                {
                    if (e == null) continue;
                    if (Vector3.Distance(Tower.position, e.transform.position) < toTowerDistance)
                    {
                        toTowerDistance = Vector3.Distance(Tower.position, e.transform.position);
                        towerEnemy = e;
                    }
                    // Drone-relative picking is skipped once any enemy near the tower has been
                    // found, and a tower candidate wins below in any case.
                    if (towerEnemy == null && e.root != null && Vector3.Distance(e.root.position, dronPosition) <= toDronDistance)
                    {
                        toDronDistance = Vector3.Distance(e.root.position, dronPosition);
                        dronEnemy = e;
                    }
                }

                if (towerEnemy != null)
                {
                    enemy = towerEnemy;
                }
                else
                {
                    enemy = dronEnemy;
                }
            }
            yield return new WaitForSeconds(findEnemyInterval);
        }
    }
    #endregion Поиск цели






    #region Атака
    private float RotateToTarget(Transform target)
    {
        // Returning 180 degrees for no target makes Attack's blockAngle test fail.
        if (target == null) { return 180; }

        Vector3 direction = (target.position - transform.position);
        // Angle in degrees between the drone's forward and the target; turning stops within 0.5
        // degrees and otherwise goes at rotationSpeed degrees per second.
        float curDistance = Vector3.Angle(transform.TransformDirection(Vector3.forward), direction);

        if (curDistance > 0.5f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation,
                Quaternion.LookRotation(target.position - transform.position), rotationSpeed * Time.deltaTime);
        }
        return curDistance;
    }

    private void Attack()
    {
        if (attackTarget != null)
        {
            // Fires only when aimed within blockAngle and in range; otherwise the beam is hidden
            // for this frame.
            if (RotateToTarget(attackTarget) > blockAngle || toEnemyDistance > visibleDistance)
            {
                attackPoint.gameObject.SetActive(false);
                return;
            }


            if (!attackPoint.gameObject.activeSelf)
            {
                attackPoint.gameObject.SetActive(true);
            }

            // Starts the beam's AudioSource when it is not playing and the game is not paused.
            if (attackPoint.GetComponent<AudioSource>() && attackPoint.GetComponent<AudioSource>().loop &&
               !attackPoint.GetComponent<AudioSource>().isPlaying && !PauseManager.IsPaused)
            {
                attackPoint.GetComponent<AudioSource>().Play();
            }
            else if (attackPoint.GetComponent<AudioSource>() && !attackPoint.GetComponent<AudioSource>().isPlaying &&
                     !PauseManager.IsPaused)
            {
                attackPoint.GetComponent<AudioSource>().Play();
            }

            // Each line runs from an impact component to the target; lineRenderers[i] pairs with
            // componentsImpacts[i], as GetComponents builds them.
            for (int i = 0; i < lineRenderers.Count; i++)
            {
                lineRenderers[i].SetPosition(0, componentsImpacts[i].transform.position);
                lineRenderers[i].SetPosition(1, attackTarget.transform.position);
            }


            // isAttackNow keeps a single damage loop running; the State setter and OnDisable clear
            // it to end the loop.
            if (!isAttackNow)
            {
                StartCoroutine(ProgrammApplyImpacts());
            }
        }
        else
        {
            attackPoint.gameObject.SetActive(false);
        }
    }

    IEnumerator ProgrammApplyImpacts()
    {
        isAttackNow = true;
        while (isAttackNow)
        {
            // Waits one attack interval through DigMetods before each round, then every impact
            // component damages the current enemy.
            yield return StartCoroutine(DigMetods.WaitTimeIfEnable(this, 1 / attackSpeed));
            for (int i = 0; i < componentsImpacts.Count; i++)
            {
                componentsImpacts[i].ApplyDamageImpacts(enemy, 0);
            }
        }
    }
    #endregion






    public GameObject GameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// Точка в горизонтальной плоскости соответстыующей полю
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    Vector3 GetFloorPoint(Vector3 v)
    {
        return new Vector3(v.x, floorHeight, v.z);
    }

    /// <summary>
    /// Точка, на которой летает дрон
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    Vector3 GetFlyPoint(Vector3 v)
    {
        return new Vector3(v.x, FlyHeight, v.z);
    }

    /// <summary>
    /// Ближайшая к башне точка маршрута
    /// </summary>
    /// <returns></returns>
    private byte FindTowerPoint()
    {
        // Linear scan for the smallest distance; ties keep the lower index, and points must hold
        // at least one entry.
        float tDistance = Vector3.Distance(points[0], Tower.position);
        byte t = 0;
        for (byte i = 1; i < points.Length; i++)
        {
            if (Vector3.Distance(points[i], Tower.position) < tDistance)
            {
                t = i;
                tDistance = Vector3.Distance(points[i], Tower.position);
            }
        }
        return t;
    }

    /// <summary>
    /// Ближайшая к цели точка маршрута
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private byte FindNearPoint(Vector3 target)
    {
        // Same scan as FindTowerPoint, measured to the given position.
        float tDistance = Vector3.Distance(points[0], target);
        byte t = 0;
        for (byte i = 1; i < points.Length; i++)
        {
            if (Vector3.Distance(points[i], target) < tDistance)
            {
                t = i;
                tDistance = Vector3.Distance(points[i], target);
            }
        }
        return t;
    }

    [ContextMenu("Get Components")]
    private void GetComponents ()
    {
        animator = GetComponent<Animator>();

        // Rebuilds both lists with one LineRenderer per impact component in the same order, which
        // Attack relies on for index pairing.
        componentsImpacts = new List<PropertySkill>();
        componentsImpacts.AddRange(DigMetods.GetComponentsPropertySkill(attackPoint.gameObject));

        lineRenderers = new List<LineRenderer>();
        for (int i = 0; i < componentsImpacts.Count; i++)
        {
            lineRenderers.Add(componentsImpacts[i].GetComponent<LineRenderer>());
        }
    }
}
