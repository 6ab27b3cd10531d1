// The game's bridge between a battle and its interface, added next to BattleManager.
using UnityEngine;

/// <summary>
/// Battle-to-UI bridge added by BattleManager for each battle: at the level's end it saves the
/// normal-mode progress, shows the result window and acts on its buttons.
/// </summary>
public class BridgeBattle : MonoBehaviour
{
    // Subscribed after BattleStatistic (added first), so its Last* values are saved by then.
    void OnEnable()
    {
        BattleManager.OnCompleteLevel += OnCompleteLevel;
    }

    void OnDisable()
    {
        BattleManager.OnCompleteLevel -= OnCompleteLevel;
    }

    void OnCompleteLevel(TypeEndLevel typeEnd)
    {
        if (typeEnd == TypeEndLevel.victory)
        {
            // The won mode opens the level's next mode, and any win opens the next level.
            LevelSaver.SetNext(ApplicationManager.CurrentPlayingBattleLvl, ApplicationManager.SelectedGameMode);
            LevelSaver.SetNext(ApplicationManager.NextPlayingBattleLvl, LvlState.locked);
            OpenLockManeger.UnlockLevel();
            OpenLockManeger.SetCompleteLevel();
            ShowVictory();
        }
        else if (ApplicationManager.SelectedGameMode == LvlState.infinite)
        {
            ApplicationManager.Instance.UIManager.ShowScreen<UIWindowFailedInfinity>().Setup(BattleStatistic.LastKilledEnemy,
                BattleStatistic.LastWaveCountCompleted, BattleStatistic.LastLevelTime, OnResult);
        }
        else
        {
            ApplicationManager.Instance.UIManager.ShowScreen<UIWindowFailed>().Setup(OnResult);
        }
    }

    void ShowVictory()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIWindowVictory>().Setup(BattleStatistic.LastDefenderPower,
            BattleStatistic.LastKilledEnemy, BattleStatistic.LastLevelTime, Money.i.currentRevard, OnResult);
    }

    void OnResult(ResultUIWindowCompleteLevel result)
    {
        switch (result)
        {
            case ResultUIWindowCompleteLevel.Continue:
                ApplicationManager.LoadNextLevel();
                break;
            case ResultUIWindowCompleteLevel.Restart:
                ApplicationManager.ReLoadCurrentLevel();
                break;
            case ResultUIWindowCompleteLevel.Exit:
                if (ApplicationManager.SelectedGameMode == LvlState.infinite)
                    ApplicationManager.LoadInfiniteLvlMap();
                else
                    ApplicationManager.LoadStandartLvlMap();
                break;
            case ResultUIWindowCompleteLevel.Share:
                // Back from the share window the victory window shows again, with the bonus a post adds.
                ApplicationManager.Instance.UIManager.ShowDialog<UiViralityWindow>().Setup(ShowVictory);
                break;
            case ResultUIWindowCompleteLevel.ShowRecord:
                GameCenter.ShowLeaderboardUI();
                break;
        }
    }
}
