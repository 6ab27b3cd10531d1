// The game's base of its windows and dialogs: show and hide with the animator, close button, pause.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A window starts hidden and is shown by IsShow = true (UIManager.ShowScreen, or the window
/// itself); one that nobody shows before its Start (UIManager.ShowDialog only instantiates it)
/// shows itself there. Hiding plays the hide animation, then the window is removed and
/// UIManager.DialogClosed is told, so the scene's main screen comes back when needed. Opened in a battle, a window pauses the game
/// while it is shown, unless pauseControl is cleared by then; closed with pauseControl set, it lifts
/// that pause (cleared, the pause is left for the next window).
/// </summary>
public class WindowDialog : UIBaseScreen
{
    /// <summary>
    /// Animator bool that shows (true) or hides (false) the window.
    /// </summary>
    private const string showAnimatorKey = "isShow";

    /// <summary>
    /// Shortest wait for the hide animation, in real seconds.
    /// </summary>
    private const float minHideTime = 0.5f;

    protected Animator animator;

    protected bool _isShow;

    /// <summary>
    /// Whether this window pauses the battle while shown and unpauses it when closed.
    /// </summary>
    protected bool pauseControl = true;

    private bool isStarted;

    private bool pauseRequested;

    public override event Action<bool> ShowChanged;

    public override bool IsShow
    {
        get { return _isShow; }
        set
        {
            if (_isShow == value)
                return;

            _isShow = value;

            if (ShowChanged != null)
                ShowChanged(_isShow);

            if (_isShow)
                gameObject.SetActive(true);
            else
                ReleasePause();

            if (animator != null)
                animator.SetBool(showAnimatorKey, _isShow);

            if (!_isShow)
            {
                float hideTime = animator != null ? animator.GetCurrentAnimatorStateInfo(0).length : 0f;
                if (gameObject.activeInHierarchy)
                    StartCoroutine(HideAfterAnimation(Mathf.Max(hideTime, minHideTime)));
                else
                    Close();
            }
        }
    }

    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();
    }

    protected override void Start()
    {
        base.Start();
        IsShow = true;
        isStarted = true;
    }

    /// <summary>
    /// The pause is taken after Start, so a window that clears pauseControl in its Start never
    /// pauses.
    /// </summary>
    protected void LateUpdate()
    {
        if (isStarted && _isShow && pauseControl && !pauseRequested && ApplicationManager.InBattleScene)
        {
            pauseRequested = true;
            PauseManager.IsPaused = true;
        }
    }

    protected virtual void OnDestroy()
    {
        ReleasePause();
    }

    /// <summary>
    /// Close button: hides the window.
    /// </summary>
    public virtual void CloseButtonClick()
    {
        IsShow = false;
    }

    /// <summary>
    /// Waits for the hide animation in real time, then closes the window unless it was shown
    /// again meanwhile.
    /// </summary>
    protected IEnumerator HideAfterAnimation(float seconds)
    {
        yield return StartCoroutine(RealTime.WaintRealTime(seconds));
        if (!_isShow)
            Close();
    }

    /// <summary>
    /// Deactivated first, so the window's own OnDisable reactions come before UIManager picks the
    /// next screen.
    /// </summary>
    private void Close()
    {
        ReleasePause();
        gameObject.SetActive(false);
        if (ApplicationManager.Instance != null && ApplicationManager.Instance.UIManager != null)
            ApplicationManager.Instance.UIManager.DialogClosed(this);
        Destroy(gameObject);
    }

    private void ReleasePause()
    {
        if (!pauseRequested)
            return;
        pauseRequested = false;
        if (pauseControl)
            PauseManager.IsPaused = false;
    }
}
