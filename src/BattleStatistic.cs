/*
 * Collects per-run battle statistics: enemies killed, waves passed, elapsed time and defender
 * power. Each counter's setter also copies the value into a static Last… property, so the latest
 * values can be read without a reference to the component. When a wave program starts, the
 * counters and the start time are reset. Enemy kills and passed waves then increment the counters
 * through events. When the level completes in infinite mode, the result is compared with the saved
 * record for the level. If it wins, it is saved, passed to GameCenter.ReportScore and announced
 * through onNewRecord.
 */
using System;
using UnityEngine;

public class BattleStatistic : MonoBehaviour
{
    #region Поля и свойства
    private float startTime;
    
    public static int LastKilledEnemy { get; private set; }
    private int killedEnemy;
    public int KilledEnemy
    {
        get { return killedEnemy; }
        private set { killedEnemy = LastKilledEnemy = value;}
    }

    public static float LastLevelTime{ get; private set; }
    private float levelTime;
    public float LevelTime 
    { 
        get { return levelTime; }
        private set { LastLevelTime = levelTime = value; }
    }
    
    public float CurrentLevelTime
    {
        // Uses PauseManager.time, so time spent paused is not counted. The value only makes sense
        // after OnWaveProgramStarted has set startTime.
        get { return PauseManager.time - startTime; }
    } 

    public static int LastWaveCountCompleted { get; private set; }
    private int countWaveCompleted;
    public int CountWaveCompleted
    {
        get { return countWaveCompleted; }
        private set { LastWaveCountCompleted = countWaveCompleted = value;}
    }
    
    public static float LastDefenderPower { get; private set; }
    private float defenderPower;
    public float DefenderPower
    {
        get { return defenderPower; }
        private set { LastDefenderPower = defenderPower = value;}
    }
    #endregion
    public event Action onNewRecord;
    [SerializeField]
    private LevelInfo previewResultLevel;
    public LevelInfo resultLevel;
    private void Start()
    {
        previewResultLevel = LevelSaver.Get(ApplicationManager.CurrentPlayingBattleLvl);
        // Spawn-system events are subscribed here, while the static enemy and battle events are
        // subscribed in OnEnable; OnDisable removes both groups.
        ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.WaveProgramStarted += OnWaveProgramStarted;
        ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.onWavePassed += CurrentSpawnSystem_onWavePassed;

    }

    private void OnEnable()
    {
        AI_Enemy.EnemyKilled += OnEnemyKilled;
        BattleManager.OnCompleteLevel += BattleManager_OnCompleteLevel;
    }

    private void OnDisable()
    {
        AI_Enemy.EnemyKilled -= OnEnemyKilled;
        BattleManager.OnCompleteLevel -= BattleManager_OnCompleteLevel;
        ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.WaveProgramStarted -=
            OnWaveProgramStarted;
        ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.onWavePassed -=
            CurrentSpawnSystem_onWavePassed;
    }

    private void SaveCash()
    {
        LevelTime = PauseManager.time - startTime;
        DefenderPower = DefenderObject.power;
    }
    
    private void CurrentSpawnSystem_onWavePassed(int obj)
    {
        CountWaveCompleted++;
    }

    void BattleManager_OnCompleteLevel(TypeEndLevel obj)
    {
        SaveCash();
        if (ApplicationManager.SelectedGameMode == LvlState.infinite)
        {
            resultLevel = new LevelInfo(LevelTime.SecondsToTimeSpan(), killedEnemy, countWaveCompleted, LvlState.vanila);
            // The record is replaced only when CompareTo returns exactly 1. What that ordering
            // means is defined by LevelInfo.
            if (previewResultLevel.CompareTo(
                    new LevelInfo(LevelTime.SecondsToTimeSpan(), killedEnemy, countWaveCompleted, LvlState.vanila)) == 1)
            {
                LevelSaver.SetInfinite(ApplicationManager.CurrentPlayingBattleLvl, LevelTime.SecondsToTimeSpan(), killedEnemy, countWaveCompleted);
                
                // The kill count is the value reported as the score.
                GameCenter.ReportScore(killedEnemy, ApplicationManager.CurrentPlayingBattleLvl);

                if (onNewRecord != null)
                {
                    onNewRecord();
                }
            }
        }    
    }

    private void OnEnemyKilled()
    {
        KilledEnemy++;
    }

    private void OnWaveProgramStarted()
    {
        startTime = PauseManager.time;
        // Clears the previous run's counters so the statistics cover only the current wave
        // program.
        ResetCash();
    }
    
    private void ResetCash()
    {
        CountWaveCompleted = 0;
        KilledEnemy = 0;
        DefenderPower = 0f;
        LevelTime = 0f;
    }


    [ContextMenu("PrintTime")]
    private void PrintTime()
    {
        // TimeSpan.Seconds is only the seconds component (0–59), not the total duration.
        Debug.Log(previewResultLevel.ElapsedTime.Seconds);
        Debug.Log(resultLevel.ElapsedTime.Seconds);
    }
}
