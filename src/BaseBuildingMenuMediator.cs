/*
 * Keeps a menu pinned on screen over a world-space anchor every frame, plays a click sound on show
 * and hide, and tracks one selected button at a time. Update reads anchorTransform, so
 * InternalInit must supply it before the first frame. Hiding fires the close animation and then
 * destroys the whole GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseBuildingMenuMediator : UIBaseScreen
{
    /// <summary>
    /// These trigger names must match the trigger parameters in the Animator controller assigned to
    /// cachedAnimator.
    /// </summary>
    private const string triggerKeyOpenMenu = "openMenu";
    private const string triggerKeyCloseMenu = "closeMenu";

    private Transform anchorTransform;

    private bool isShow = false;
   
    [SerializeField]
    protected Animator cachedAnimator;

    [SerializeField]
    protected RectTransform cachedRectTransform;

    protected BasePodButtonController lastSelectedButton;

    private Vector2 viewPortPoint = Vector2.zero;

    /// <summary>
    /// Occurs when show changed.
    /// </summary>
    public override event Action<bool> ShowChanged;

    /// <summary>
    /// Gets or sets a value indicating whether this instance is show.
    /// </summary>
    /// <value><c>true</c> if this instance is show; otherwise, <c>false</c>.</value>
    public override bool IsShow
    {
        get
        {
            return isShow;
        }
        set
        {
            if (value) {
                Show();
            } else {
                Hide();
            }

            isShow = value;
        }
    }

    protected void InternalInit(Transform anchorTransform)
    {
        this.anchorTransform = anchorTransform;
    }

    public virtual void Show() 
    {
        isShow = true;

        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.podClick);
    }

    public virtual void Hide() 
    {
        isShow = false;

        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.podClick);

        cachedAnimator.SetTrigger(triggerKeyCloseMenu);
        // The GameObject is destroyed by method name after 0.5 seconds, which gives the close
        // animation time to play; renaming DestroyMediator would not be caught by the compiler.
        Invoke("DestroyMediator", 0.50f);
    }

    void DestroyMediator() 
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    void Update () 
    {
        // Viewport coordinates run from 0 to 1 across the screen, so an anchor at screen centre
        // gives (0.5, 0.5); setting both anchors to that point and zeroing the offset pins the
        // rect's pivot there.
        viewPortPoint = Camera.main.WorldToViewportPoint(anchorTransform.position);
        cachedRectTransform.anchorMin = cachedRectTransform.anchorMax = viewPortPoint;
        cachedRectTransform.anchoredPosition = Vector2.zero;
    }

    protected virtual void OnButtonClicked(BasePodButtonController arg)
    {
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
        var podController = arg;

        if (lastSelectedButton == null)
        {
            lastSelectedButton = podController;
            UpdateButtonState(podController, ignoreActiveState: false);
            return;
        }

        // Clicking the button that is already selected changes nothing; otherwise the old button
        // is reset with ignoreActiveState true before the new one is selected.
        if (lastSelectedButton.GetInstanceID() != podController.GetInstanceID())
        {
            UpdateButtonState(lastSelectedButton, ignoreActiveState: true);
            lastSelectedButton = podController;
            UpdateButtonState(podController, ignoreActiveState: false);
        }
    }

    protected virtual void UpdateButtonState(BasePodButtonController podButtonController, bool ignoreActiveState = false)
    {

    }

    protected virtual void OnButtonAccepted(BasePodButtonController arg)
    {

    }
}
