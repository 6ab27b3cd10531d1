/*
 * Victory dialog. Setup stores the callback and fills in the defender power, kills, time and the
 * optional bonus line. Each button passes its result to the callback and then hides the window,
 * and Close goes through the base close. While the window is enabled, it translates its elements
 * again whenever the language changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно победы на локации
/// </summary>
public sealed class UIWindowVictory : WindowDialog, ITranslatable
{
    #region inspector

    [SerializeField]
    Text textDefenderPower;

    [SerializeField]
    Text textEnemyKilled;

    [SerializeField]
    Text textTimeLevel;

    [SerializeField]
    Text textVictoryBonus;

    [SerializeField]
    GameObject buttonShare;

    [SerializeField]
    TranslatableElement[] translatableElements;

    #endregion

    Action<ResultUIWindowCompleteLevel> callBack;

    protected override void Awake()
    {
        base.Awake();
    }

    private void OnEnable()
    {
        // The handler is removed in OnDisable, so a hidden window is not translated and holds no
        // subscription.
        UITranslate.LanguageChanged += Translate;
    }

    private void OnDisable()
    {
        UITranslate.LanguageChanged -= Translate;
    }

    public void Setup(float DefenderPower, float CountEnemyKilled, float TimeLevel, int CountDonateMoneyAdd, Action<ResultUIWindowCompleteLevel> _callBack)
    {
        callBack = _callBack;
        // Translating first matters because the bonus line uses the translated text of element 0
        // as its format string.
        Translate();
        // The value is printed as it is, so 87.5 becomes "87.5%".
        textDefenderPower.text = DefenderPower + "%";
        textEnemyKilled.text = CountEnemyKilled.ToString();
        var t = new TimeSpan(0, 0, (int)TimeLevel);
        textTimeLevel.text = string.Format("{0} : {1}", (short)t.TotalMinutes, ((short)t.Seconds).ToString("00"));

        // A bonus of zero or less hides the bonus text; a positive bonus shows it again.
        if (CountDonateMoneyAdd > default(int))
        {
            textVictoryBonus.gameObject.SetActive(true);
            // The bonus amount fills the {0} placeholder of the translated text, so the first
            // translatable element must hold that format.
            textVictoryBonus.text = string.Format(translatableElements[0].text, CountDonateMoneyAdd.ToString());
        }  else textVictoryBonus.gameObject.SetActive(false);
    }

    public void ClickButtonContinue()
    {
        callBack(ResultUIWindowCompleteLevel.Continue);
        IsShow = false;
    }

	public void ClickButtonRestart()
    {
        callBack(ResultUIWindowCompleteLevel.Restart);
        IsShow = false;
    }

    public void ClickButtunShare()
    {
        callBack(ResultUIWindowCompleteLevel.Share);
        IsShow = false;
    }

    public override void CloseButtonClick()
    {
        callBack(ResultUIWindowCompleteLevel.Exit);
        base.CloseButtonClick();
    }

    /// <summary>
    /// Called from Setup and on every language change.
    /// </summary>
    public void Translate()
    {
        for (int i = default(int); i < translatableElements.Length; i++)
        {
            translatableElements[i].Translate();
        }
    }
}
