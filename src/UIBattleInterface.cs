/*
 * Runs the battle HUD. Start hooks up the time-scale button, shows the money and immunity counts
 * and subscribes to their change events, and listens for new content. It also switches to the
 * battle layout if spawning has already started and picks either the progress slider for easy,
 * medium and hard or the info panel for infinite mode. The whole HUD, the skills panel and the
 * new-content button are shown and hidden through Animator triggers. OnDestroy cancels pending
 * invokes and removes the event subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBattleInterface : UIBaseScreen
{
    [SerializeField] private Button buttonTimeScaleChange;
    [SerializeField] private Image iconTimeScale;
    [SerializeField] private Text immunitesText;
    [SerializeField] private Text resourceText;
    [SerializeField] private Slider slider;
    [SerializeField] private RectTransform skillsGroup;
    [SerializeField] private Animator cachedWindowAnimator;
    [SerializeField] private Button startPlayButton;
    [SerializeField] private Button arrowUpButton;
    [SerializeField] private GameObject _infiniteModeInfoPanel;
    [SerializeField] private InfiniteModeTimeFragsPresenter infinitModePresenter;

    /// <summary>
    /// These strings must match the trigger parameter names in the window's Animator.
    /// </summary>
    private const string showSkillsTriggerKey = "IsShowSkills";
    private const string hideSkillsTriggerKey = "IsHideSkills";
    private const string newContentButtonShowTriggerKey = "IsShowNewContentButton";
    private const string newContentButtonHideTriggerKey = "IsHideNewContentButton";
    private const string showBattleUITriggerKey = "IsShow";
    private const string hideBattleUITriggerKey = "IsHide";

    private NewContentDetector.NewContenData newContent;
    /// <summary>
    /// The new-content button is hidden automatically after this many seconds.
    /// </summary>
    private const int timeToShowNewContent = 10;

    private bool _isShowSkills;
    /// <summary>
    /// Starts true, so setting IsShow to true before any hide fires no trigger.
    /// </summary>
    private bool _isShow = true;

    static Color normalColor = Color.cyan;
    static Color hightSpeedColor = Color.red;

    public override event Action<bool> ShowChanged;

    public override bool IsShow
    {
        get { return _isShow; }
        set
        {
            if (_isShow == value)
            {
                return;
            }

            _isShow = value;

            // Listeners are told about the change before the show or hide animation is triggered.
            if (ShowChanged != null)
            {
                ShowChanged(_isShow);
            }

            if (_isShow)
            {
                cachedWindowAnimator.SetTrigger(showBattleUITriggerKey);
            }
            else
            {
                cachedWindowAnimator.SetTrigger(hideBattleUITriggerKey);
            }
        }
    }

    private bool IsShowSkills
    {
        get
        {
            return _isShowSkills;
        }
        set
        {
            if (_isShowSkills == value)
            {
                return;
            }

            _isShowSkills = value;

            if (_isShowSkills)
            {
                cachedWindowAnimator.SetTrigger(showSkillsTriggerKey);
            }
            else
            {
                cachedWindowAnimator.SetTrigger(hideSkillsTriggerKey);
            }
        }
    }

    void UppedTimeScale()
    {
        // Toggles between normal and double speed; any other scale, such as 0, is set back to 1.
        Time.timeScale = Time.timeScale == 1 ? 2 : 1;
        UpdateColorIconTimeScale();
    }

    void UpdateColorIconTimeScale()
    {
        iconTimeScale.color = Time.timeScale == 1 ? normalColor : hightSpeedColor;
    }

    protected override void Start()
    {
        buttonTimeScaleChange.onClick.AddListener(UppedTimeScale);
        UpdateColorIconTimeScale();

        if (_infiniteModeInfoPanel == null)
        {
            Debug.LogError("_infiniteModeInfoPanel пуст");
        }

        if (arrowUpButton == null)
        {
            Debug.LogError("arrowUpButton пуст");
        }

        // The arrow button stays hidden until HideSkillsButton reveals it.
        arrowUpButton.gameObject.SetActive(false);
        resourceText.text = Money.i.Value.ToString();
        immunitesText.text = Profile.donateMoney.ToString();

        Money.i.Changed += OnResourcesChanged;
        Profile.E_ChangeImmunite += OnImmunitesChange;

        TryShowNewContentButton();
        ApplicationManager.Instance.NewContentDetector.OnNewContentAddedEvent += OnNewContentAdded;

        // This covers a HUD created after the battle has already started; otherwise
        // OnStartPlayButtonClicked switches the layout.
        if (ApplicationManager.IsSpawnStarted)
        {
            SetInterfaceInBattleMode();
        }

        switch (ApplicationManager.SelectedGameMode)
        {
            case LvlState.infinite:
                slider.gameObject.SetActive(false);
                _infiniteModeInfoPanel.SetActive(true);
                break;
            case LvlState.easy:
            case LvlState.medium:
            case LvlState.hard:
                slider.gameObject.SetActive(true);
                _infiniteModeInfoPanel.SetActive(false);
                break;
            default:
                slider.gameObject.SetActive(false);
                _infiniteModeInfoPanel.SetActive(false);
                break;
        }

        if(ApplicationManager.SelectedGameMode == LvlState.infinite)
        {
            slider.gameObject.SetActive(false);
            _infiniteModeInfoPanel.SetActive(true);
        }
    }

    private void SetInterfaceInBattleMode()
    {
        // Only the Button component is turned off, so the start button stays visible but stops
        // taking clicks; HideSkillsButton hides its GameObject.
        startPlayButton.enabled = false;
        IsShowSkills = true;

        if (ApplicationManager.SelectedGameMode == LvlState.infinite)
        {
            infinitModePresenter.StartTimeCount();
        }
    }

    private void OnNewContentAdded(NewContentDetector.NewContenData arg)
    {
        TryShowNewContentButton();
    }

    void TryShowNewContentButton()
    {
        // Only one content item is shown at a time; newer items wait until the button has been
        // hidden and OnHideNewContentAnimationEnded asks again.
        if (newContent != null)
        {
            return;
        }

        newContent = ApplicationManager.Instance.NewContentDetector.GetContentForDemonstrate();
        if (newContent != null)
        {
            cachedWindowAnimator.SetTrigger(newContentButtonShowTriggerKey);
            // Invoke finds the method by its name string, so renaming HideNewContentButton stops
            // the automatic hide without any error.
            Invoke("HideNewContentButton", timeToShowNewContent);
        }
    }

    /// <summary>
    /// Hide and Show fire triggers without updating _isShow, so IsShow can disagree with what is on
    /// screen after these calls.
    /// </summary>
    public void Hide()
    {
        cachedWindowAnimator.SetTrigger(hideBattleUITriggerKey);
    }

    public void Show()
    {
        cachedWindowAnimator.SetTrigger(showBattleUITriggerKey);
    }
    
    public void HideNewContentButton()
    {
        cachedWindowAnimator.SetTrigger(newContentButtonHideTriggerKey);
        // Clearing newContent lets the next TryShowNewContentButton call pick up another item.
        newContent = null;
    }

    public void HideSkillsButton()
    {
        arrowUpButton.gameObject.SetActive(true);
        startPlayButton.gameObject.SetActive(false);
        IsShowSkills = false;
    }

    public void ShowSkillsButton()
    {
        IsShowSkills = true;
    }

    void Update()
    {
        // The slider shows the remaining share, so a coeffProgress of 0.25 displays as 0.75. This
        // runs every frame, even in infinite mode where the slider is hidden, and needs a current
        // spawn system.
        slider.value = 1 - ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.coeffProgress;
    }

    private void OnDestroy()
    {
        // Stops a pending automatic hide from firing on a destroyed object.
        CancelInvoke();

        // The Money and ApplicationManager instances are null-checked here because they may
        // already be gone during teardown, while the static Profile event can always be
        // unsubscribed.
        if (Money.i != null)
        {
            Money.i.Changed -= OnResourcesChanged;
        }

        Profile.E_ChangeImmunite -= OnImmunitesChange;

        if(ApplicationManager.Instance != null)
        {
            ApplicationManager.Instance.NewContentDetector.OnNewContentAddedEvent -= OnNewContentAdded;
        }
    }

    void OnResourcesChanged(int oldValue, int newValue)
    {
        resourceText.text = newValue.ToString();
    }

    void OnImmunitesChange()
    {
        immunitesText.text = Profile.donateMoney.ToString();
    }

    public void OnOpenShopButtonClicked()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIShop>();
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
    }

    public void OnOpenMenuButtonClicked()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIPauseWindow>();
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
    }

    public void OnOpenWikiButtonClicked()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UiWiki>();
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
    }

    public void OnStartPlayButtonClicked()
    {
        ApplicationManager.Instance.StartBattle();
        SetInterfaceInBattleMode();
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
    }

    public void OnShowNewContentButtonClicked()
    {
        // The auto-hide has already cleared newContent while the button's hide animation plays.
        if (newContent == null)
            return;
        // Cancelling the automatic hide leaves newContent set, so no other item can be shown until
        // HideNewContentButton runs.
        CancelInvoke();
        UiWiki uiWiki = ApplicationManager.Instance.UIManager.ShowScreen<UiWiki>();
        uiWiki.ShowNewContent(newContent.ContentType, newContent.IndexInStaticBaseInformation);
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
    }

    public void OnHideAnimationEnd()
    {
        // Destroys the whole HUD object, and OnDestroy then removes the subscriptions.
        Destroy(gameObject);
    }

    public void OnHideNewContentAnimationEnded()
    {
        TryShowNewContentButton();
    }

    public void OnShowAnimationEnd()
    {
    }
}
