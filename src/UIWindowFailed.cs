/*
 * Defeat dialog that passes the player's choice to the callback given to Setup: Restart, or Exit
 * when it closes. The callback has no null check, so Setup must run before any button is clicked.
 */
using System;

public class UIWindowFailed : WindowDialog
{
    Action<ResultUIWindowCompleteLevel> callBack;

    protected override void Start()
    {
        base.Start();
        pauseControl = false;
    }

    public void Setup(Action<ResultUIWindowCompleteLevel> _callBack)
    {
        callBack = _callBack;
    }

    public void ClickButtonRestart()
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
