/*
 * Main menu that wires its buttons in Awake and leaves the scene through a standard or infinite
 * map load. The infinite button is enabled only when some level has a stored best infinite-mode
 * result. Buttons are blocked while a load starts and while the share dialog is open; the dialog's
 * callback re-enables every child and then restores the infinite button's lock, which the blanket
 * re-enable would otherwise lift. Enabling and disabling the object switch all child Selectables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Основное меню
/// </summary>
public class UIMainMenu : WindowDialog
{
    /// <summary> URL сайта копании </summary>
    [Header("URL")]
    public string urlSite;
    /// <summary>
    /// активные объекты меню (кнопки, слайдеры, переключатели)
    /// </summary>
    [Tooltip("активные объекты меню (кнопки, слайдеры, переключатели)")]
    public Selectable[] activeObjects;

    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button settingButton;
    [SerializeField]
    private Button siteButton;
    [SerializeField]
    private Button shareButton;
    [SerializeField]
    private Button infinityButton;
    /// <summary> есть ли сохранённый результат бесконечного режима </summary>
    private bool infinityOpened;

    [ContextMenu("Pres")]
    void test1()
    {
        animator.SetTrigger("Pressed");
    }

    /// <summary>
    /// блокировка/разблокирование кнопок
    /// </summary>
    private bool interactibleButtons
    {
        // Covers every child Selectable found at call time, including the infinite button, unlike
        // SetButtonsActive, which touches only the activeObjects list.
        set
        {
            //получаем все кнопки
            Selectable[] selectables = gameObject.GetComponentsInChildren<Selectable>();
            //включаем/отлючаем
            foreach (var item in selectables)
                item.interactable = value;
        }
    }

    /// <summary>
    /// активация/отключение кнопок
    /// </summary>
    /// <param name="value">активация/отключение</param>
    private void SetButtonsActive(bool value)
    {
        // Null entries in activeObjects are skipped instead of throwing.
        for (int i = 0; i < activeObjects.Length; i++)
        {
            Selectable sel = activeObjects[i];
            if (sel != null) sel.interactable = value;
        }
    }

    public override void CloseButtonClick()
    {

    }



    protected override void Awake()
    {
        base.Awake();
        //событие кнопки запуска
        UnityEngine.Events.UnityAction buttonAction = () =>
        {
            // Runs as a coroutine so the short delay in StartStandart can elapse before the load.
            StartCoroutine(StartStandart());
        };

        //связывание событий клика с кнопкой
        playButton.onClick.AddListener(buttonAction);
        settingButton.onClick.AddListener(ClickSettings);
        siteButton.onClick.AddListener(ClickSite);
        infinityButton.onClick.AddListener(StartInfiniteMode);
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on first show the infinite button's lock set in
        // Start overrides this re-enable.
        interactibleButtons = true;
    }

    void OnDisable()
    {
        interactibleButtons = false;
    }

    protected override void Start()
    {
        base.Start();
        SetButtonsActive(true);
        //снимаем паузу
        if (Application.isPlaying)
            PauseManager.IsPaused = false;

        //!!!!!немного грязный костыль
        bool changed = false;
        // Stops at the first level with a stored result: with 5 levels and only level 3 having
        // one, the loop breaks at i = 3 and changed is true.
        for (byte i = 0; i < ApplicationManager.LvlCount; i++)
        {
            ApplicationManager.ILvlStatistics iStat;
            if (ApplicationManager.TryGetBestInfiniteModeTryingInfo(i, out iStat))
            {
                changed = true;
                break;
            }
        }
        // Cached in infinityOpened so the share callback can restore the lock after re-enabling
        // all buttons.
        infinityButton.interactable = infinityOpened = changed;

        GameCenter.TryInitPlayGamesServices();

        StartCoroutine(GoogleAnalytics.LogScreen("UIMainMenu"));
    }

    public IEnumerator StartStandart()
    {
        // Hides and blocks input first, then waits 0.3 seconds of scaled time, which Start
        // unpaused, before loading the map.
        IsShow = false;
        SetButtonsActive(false);
        yield return new WaitForSeconds(.3f);
        ApplicationManager.LoadStandartLvlMap();
    }

    [ContextMenu("Test load infinite mode")]
    public void StartInfiniteMode()
    {
        // Unlike the standard start, the infinite map load is requested at once with no delay.
        ApplicationManager.LoadInfiniteLvlMap();
        SetButtonsActive(false);
        IsShow = false;
    }

    //клик настройки
    public void ClickSettings()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIMenuOptions>();//открыть меню настроек
    }

    //клик поделиться
    public void ClickShare()
    {
        interactibleButtons = false;
        // ShowDialog only instantiates the window; the callback passed to Setup is what unblocks
        // this menu later.
        UiViralityWindow window = ApplicationManager.Instance.UIManager.ShowDialog<UiViralityWindow>();
        window.Setup(OnCallBAckWindowWirality);
    }

    //клик сайта
    public void ClickSite()
    {
        Application.OpenURL(urlSite);
    }

    #region shareWindow
    void OnCallBAckWindowWirality()
    {
        interactibleButtons = true;
        // Reapplies the stored lock after the blanket re-enable on the line above.
        infinityButton.interactable = infinityOpened;
    }

    #endregion
}
