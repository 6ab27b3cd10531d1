/*
 * Spawns the tower's mines and sends at most one of them at a time toward enemies. Start
 * subscribes to upgrades, caches the level data and places mines at points from
 * MinesPositionsGenerator. It also builds a detector and starts FindEnemy. Every 0.5 s, when no
 * mine is assigned and enough enemies are in range, FindEnemy takes the enemy nearest the tower
 * and sends the mine nearest that enemy. mineForDefence is the single busy slot and is cleared
 * when its mine loses the target or is destroyed. Once the list is empty the system destroys
 * itself, and OnDestroy raises Destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MineSystem : MonoBehaviour, IDefendSystem
{
    /// <summary>
    /// Used to ignore upgrade events meant for other systems.
    /// </summary>
    private const DefenderObject.DefendSystem defendSystemType = DefenderObject.DefendSystem.mines;

    public event Action<IDefendSystem> Destroyed = null;

    [SerializeField]
    private Mine mineForDefence = null;

    private byte? cachedLevelValue = null;

    /// <summary>
    /// Live mines; OnMineDetonate removes each one as it is destroyed.
    /// </summary>
    List<Mine> mines = null;

    private const float findEnemyInterval = 0.5f;

    MineSystemInformation cachedMinesSystemInfo = null;
    MinesEnemyDetector enemyDetector = null;

    MinesPositionsGenerator minesPositionsGenerator = new MinesPositionsGenerator();

    private void Start()
    {
        DefenderObject.UpgradeStateChanged += OnUpgradeStateChanged;

        LoadtDefinitionsToCach();

        InstatiateNewMines();

        enemyDetector = new MinesEnemyDetector(DefenderObject.i.Tower, cachedMinesSystemInfo.MinesActivateRadius);

        this.StartCoroutine("FindEnemy");
    }

    private void InstatiateNewMines()
    {
        // Height is the tower's y plus the configured offset, and MinesInSystems is passed as the
        // minimum point count, so the list holds at least one point per mine.
        List<Vector3> positionsForSpawn = this.minesPositionsGenerator.GetPointsForSpawnMines(DefenderObject.i.Tower.position.y + cachedMinesSystemInfo.HeightAboutDefenderObject,
                                                                                              cachedMinesSystemInfo.MinDistanceBetweeneMines,
                                                                                              cachedMinesSystemInfo.MinesStayRadius,
                                                                                              cachedMinesSystemInfo.MinesInSystems);

        mines = new List<Mine>();

        UnityEngine.Object minePrefab = Resources.Load(cachedMinesSystemInfo.PathToMinePrefab);

        for (int i = 0; i < cachedMinesSystemInfo.MinesInSystems; i++)
        {
            // Picking at random and then removing gives each mine a different entry from the list.
            Vector3 positionForActivate = positionsForSpawn[UnityEngine.Random.Range(0, positionsForSpawn.Count)];
            positionsForSpawn.Remove(positionForActivate);

            // Instantiated at the origin; Init moves the mine to its spawn point.
            Mine mineObject = (Instantiate(minePrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Mine>();
            mineObject.transform.parent = this.transform;

            mineObject.Init(positionForActivate);

            mineObject.OnMineDestroyedEvent += OnMineDetonate;
            mineObject.OnLostTargetEvent += OnMineLostTarget;

            mines.Add(mineObject);
        }
    }

    IEnumerator FindEnemy()
    {
        while (true)
        {
            // The detector sorts nearest first, so index 0 is the enemy closest to the tower.
            if (mineForDefence == null && enemyDetector.DetectEnemiesInArea() >= cachedMinesSystemInfo.MinimumEnemyCountToAttack)
            {
                SendMineToEnemy(enemyDetector.GetDetectedEnemy()[0]);
            }

            yield return new WaitForSeconds(findEnemyInterval);
        }
    }

    /// <summary>
    /// An upgrade of this system replaces every mine with a fresh set and the detector with one
    /// built from the new level's data.
    /// </summary>
    void OnUpgradeStateChanged(DefenderObject.DefendSystem upgradedSystemType, byte level)
    {
        if (upgradedSystemType != defendSystemType)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so these mines fire OnMineDetonate after
        // the list has been replaced. That clears mineForDefence if it pointed to one of them.
        for (int i = 0; i < this.mines.Count; i++)
        {
            Destroy(mines[i].gameObject);
        }

        LoadtDefinitionsToCach();

        InstatiateNewMines();

        enemyDetector = new MinesEnemyDetector(DefenderObject.i.Tower, cachedMinesSystemInfo.MinesActivateRadius);
    }

    #region IDefendSystem impelentation

    public GameObject GameObject
    {
        get
        {
            return this.gameObject;
        }
    }

    #endregion

    private void SendMineToEnemy(AI_Enemy enemyToAttack)
    {
        if (enemyToAttack == null)
        {
            Debug.LogError("MineSystem.SendMineToEnemy:  enemyToAttack == null");
            return;
        }

        // Keeps the mine with the smallest distance to the enemy; destroyed mines compare equal to
        // null and are skipped.
        float minDistance = Single.MaxValue;
        foreach (var item in mines)
        {
            if (item == null)
            {
                continue;
            }

            if (Vector3.Distance(item.CachedTransform.position, enemyToAttack.CachedTransform.position) < minDistance)
            {
                mineForDefence = item;
                minDistance = Vector3.Distance(item.CachedTransform.position, enemyToAttack.CachedTransform.position);
            }
        }

        // With no live mine left, the system destroys itself.
        if (mineForDefence == null)
        {
            Debug.LogError("MineSystem.SendMineToEnemy:  mineForDefence == null");
            Destroy(gameObject);
            return;
        }

        mineForDefence.SwitchState(Mine.MineStateType.PrepareToAttack, enemyToAttack.CachedTransform);
    }

    /// <summary>
    /// Clears the busy slot only when the mine reporting the lost target is the one assigned.
    /// </summary>
    private void OnMineLostTarget(Mine arg)
    {
        if (arg.Equals(mineForDefence))
        {
            mineForDefence = null;
        }
    }

    private void OnMineDetonate(Mine arg)
    {
        // Unsubscribes first, then drops the mine from the list; an empty list ends the system.
        arg.OnMineDestroyedEvent -= OnMineDetonate;

        mines.Remove(arg);

        if (arg.Equals(mineForDefence))
        {
            mineForDefence = null;
        }

        if (mines.Count == 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Destroy is deferred, so the lookup below still runs in this call.
    /// </summary>
    private void LoadtDefinitionsToCach()
    {
        this.cachedLevelValue = DefenderObject.GetUpgradeState(DefenderObject.DefendSystem.mines);
        if (cachedLevelValue == null)
        {
            Destroy(gameObject);
        }

        cachedMinesSystemInfo = (StaticBaseInformation.GetDefenceUpgradeInfo(DefenderObject.DefendSystem.mines, cachedLevelValue.Value) as MineSystemInformation);
    }

    void OnDestroy()
    {
        // Removes the subscriptions on the mines still listed.
        foreach (var item in mines)
        {
            item.OnMineDestroyedEvent -= OnMineDetonate;
            item.OnLostTargetEvent -= OnMineLostTarget;
        }

        DefenderObject.UpgradeStateChanged -= OnUpgradeStateChanged;

        if (Destroyed != null)
        {
            Destroyed(this);
        }
    }

    #region tests

    /// <summary>
    /// Test helper: removes the first mine from the list before destroying it. If that empties the
    /// list, OnMineDetonate's count check then destroys the system.
    /// </summary>
    [ContextMenu("Kill One  Mine")]
    void KillOneMine()
    {
        if (mines.Count < 1)
        {
            return;
        }

        Mine mine = mines[0];

        mines.Remove(mine);

        Destroy(mine.gameObject);
    }

    /// <summary>
    /// Calls the upgrade handler directly, which rebuilds mines from the level that DefenderObject
    /// reports.
    /// </summary>
    [ContextMenu("respawn mines level 2")]
    void RespawnMinesLevel2()
    {
        this.OnUpgradeStateChanged(DefenderObject.DefendSystem.mines, 2);
    }

    #endregion
}
