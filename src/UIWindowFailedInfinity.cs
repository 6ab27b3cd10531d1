/*
 * Defeat dialog for infinite mode. Setup stores the callback and fills in the kills, the wave
 * count and the play time. Record, Restart and Close each report their result through that
 * callback. Record leaves the window open, while Restart and Close hide it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно поражения в режиме бесконечности
/// </summary>
public class UIWindowFailedInfinity : WindowDialog
{
    #region inspector

    [SerializeField]
    Text textEnemyKilled;

    [SerializeField]
    Text textCountWave;

    [SerializeField]
    Text textTimeLevel;

    #endregion

    Action<ResultUIWindowCompleteLevel> callBack;

    protected override void Start()
    {
        base.Start();
        pauseControl = false;
    }

    public void Setup(int CountEnemyKilled, int countWaves, float TimeLevel, Action<ResultUIWindowCompleteLevel> _callBack)
    {
        callBack = _callBack;
        textCountWave.text = countWaves.ToString();
        textEnemyKilled.text = CountEnemyKilled.ToString();
        // Fractions of a second are cut off. Example: 125.7 s becomes 125 s, which gives 2 whole
        // minutes and 5 seconds and is shown as "2 : 05".
        var t = new TimeSpan(0, 0, (int)TimeLevel);
        textTimeLevel.text = string.Format("{0} : {1}", (short)t.TotalMinutes, ((short)t.Seconds).ToString("00"));
    }

    public virtual void ClickButtonRecord() {
        callBack(ResultUIWindowCompleteLevel.ShowRecord);
    }

    public virtual void ClickButtonRestart()
    {
        callBack(ResultUIWindowCompleteLevel.Restart);
        IsShow = false;
    }

    public override void CloseButtonClick()
    {
        callBack(ResultUIWindowCompleteLevel.Exit);
        base.CloseButtonClick();
    }
}
