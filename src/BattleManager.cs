/*
 * Watches one battle for its end: a defender death means failure, and outside infinite mode,
 * finished spawning with no enemies left means victory. Either outcome raises OnCompleteLevel and
 * an analytics event with the scene, mode and money.
 */
using System;

using UnityEngine;

public class BattleManager : MonoBehaviour
{
    public static event Action<int, int, int, bool> OnCompleteLevelAnaliticData;

    [SerializeField]
    TypeEndLevel nowTypeEnd;

    public BattleStatistic battleStatistic;
    public BridgeBattle bridgeBattle;

    float lastTimeDetectEvent = -1;

    void OnEnable()
    {
        Debug.Log("battleManager OnEnable");

        // The subscription made here is removed in OnDisable or once the level ends.
        DefenderObject.onDeath += CallEventFailing;

        if (battleStatistic == null)
        {
            battleStatistic = gameObject.AddComponent<BattleStatistic>();
        }

        if (bridgeBattle == null)
        {
            bridgeBattle = gameObject.AddComponent<BridgeBattle>();
        }

        // Clears the outcome so Update resumes its checks.
        ResetData();
    }

    void OnDisable()
    {
        Debug.Log("battleManager OnDisable");

        DefenderObject.onDeath -= CallEventFailing;

        if (battleStatistic != null)
        {
            Destroy(battleStatistic);
        }
        if (bridgeBattle != null)
        {
            Destroy(bridgeBattle);
        }
    }

    /// <summary>
    /// Вызывается по завершении уровня (победа или проигрыш)
    /// </summary>
    public static event Action<TypeEndLevel> OnCompleteLevel;

    void ResetData()
    {
        nowTypeEnd = TypeEndLevel.none;
        lastTimeDetectEvent = 0;
    }

    void Update()
    {
        if (ApplicationManager.SelectedGameMode != LvlState.infinite)
            if (nowTypeEnd == TypeEndLevel.none && PauseManager.time > lastTimeDetectEvent + 1f)
            {
                //если спавн завершён и все враги уничтожены, то победа
                if (ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.coeffProgress >= 1 && AI_Enemy.countGameEnemys == 0)
                {
                    CallEventVictory();
                }
                lastTimeDetectEvent = PauseManager.time;
            }
    }

    public void CallEventVictory()
    {
        nowTypeEnd = TypeEndLevel.victory;
        CallEventCompleteLevel();
    }

    public void CallEventFailing()
    {
        nowTypeEnd = TypeEndLevel.failing;
        CallEventCompleteLevel();
    }

    void CallEventCompleteLevel()
    {
        // Restores normal speed in case the game was sped up when the level ended.
        Time.timeScale = 1;

        if (OnCompleteLevel != null)
            OnCompleteLevel(nowTypeEnd);

        if (OnCompleteLevelAnaliticData != null)
            OnCompleteLevelAnaliticData(Application.loadedLevel, (int)ApplicationManager.SelectedGameMode, Money.i.Value, false);

        // Unsubscribing stops a later defender death from turning a finished level into a failure.
        DefenderObject.onDeath -= CallEventFailing;
    }
}
