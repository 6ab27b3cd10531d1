/*
 * Builds the normal-mode level menu and runs its show and hide animation. Start fills each anchor
 * with a level button, and a level click opens the level load screen once. Hiding sets the
 * animator bool; when the disabled state passes half its length, the screen raises its hide event,
 * returns to the start menu if Back was pressed, and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalModeMenuController : UIBaseScreen
{
    [SerializeField] private VerticalLayoutGroup leftLayoutGroup;
    [SerializeField] private VerticalLayoutGroup rightLayoutGroup;

    [SerializeField] private GameObject buttonPrefab;

    [SerializeField] private List<RectTransform> buttonsAnchors;

    private bool _isShow;

    private Animator animator;

    private bool buttonBackClicked;

    private bool isLevelLevelSelected;

    #region IUIBaseWindow

    public override event Action<bool> ShowChanged;

    public override bool IsShow
    {
        get
        {
            return _isShow;
        }
        set
        {
            if (_isShow == value)
                return;

            _isShow = value;

            // Only showing raises ShowChanged here; the false event waits for the hide animation
            // in AnimationFinished.
            if (_isShow && ShowChanged != null)
                ShowChanged(true);

            if (animator == null)
                animator = GetComponent<Animator>();

            animator.SetBool(animationEnabledName, _isShow);
        }
    }

    #endregion

    private string animationEnabledName = "enabled";

    protected override void Start()
    {
        base.Start();

        // One button per anchor, stretched to fill it; anchor i shows level i, so
        // LevelSaver.Levels needs at least as many entries as there are anchors.
        for (int i = 0; i < buttonsAnchors.Count; ++i)
        {
            var button = Instantiate(buttonPrefab);
            var buttonRect = button.GetComponent<RectTransform>();

            buttonRect.SetParent(buttonsAnchors[i]);

            buttonRect.anchorMax = new Vector2(1, 1);
            buttonRect.anchorMin = new Vector2(0, 0);
            buttonRect.anchoredPosition = Vector2.zero;
            buttonRect.localScale = Vector3.one;
            buttonRect.offsetMax = Vector2.zero;
            buttonRect.offsetMin = Vector2.zero;

            button.GetComponent<NormalModeButtonController>()
                .Init(UITranslate.Translate(i, TranslateType.levelName), i, OnClickLevelButton,
                    LevelSaver.Levels[i].progress, IsLeftSideButton(i), IsLevelLocked(i));
        }
    }

    private void OnClickLevelButton(int levelIndex)
    {
        // Once a level has been picked, later clicks are ignored.
        if (isLevelLevelSelected)
            return;
        isLevelLevelSelected = true;
        var screen = ApplicationManager.Instance.UIManager.ShowScreen<LvlLoadScreenNormalController>();

        screen.Init((byte)levelIndex, GetType());
    }

    private bool IsLeftSideButton(int buttonIndex)
    {
        // Even indices go left: 0, 2 and 4 left, 1 and 3 right.
        return buttonIndex % 2 == 0;
    }

    private bool IsLevelLocked(int levelIndex)
    {
        // Index 10 and above count as locked; 9 and below do not.
        return levelIndex > 9;
    }

    #region Button events

    public void ButtonBackClick()
    {
        buttonBackClicked = true;
        IsShow = false;
    }

    public void ButtonShopClick()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIShop>();
    }

    #endregion Button events

    void LateUpdate()
    {
        // animator is fetched in the IsShow setter, so this relies on IsShow having been set.
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        if (info.IsTag("disabled") && info.normalizedTime >= 0.5f)
        {
            AnimationFinished();
        }
    }
    public void AnimationFinished()
    {
        if (ShowChanged != null)
            ShowChanged(false);

        if (buttonBackClicked)
            ApplicationManager.LoadStartMenu();

        Destroy(gameObject);
    }

    private void ImmunitsChanged()
    {
    }
}
