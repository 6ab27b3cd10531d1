/*
 * Runs the load dialog for normal play of one level. Init must be called with the level index
 * before use. It sets the name and picture, wires the three difficulty buttons to the selection
 * and confirmation callbacks, and then locks and preselects difficulties from the saved progress.
 * Selecting a difficulty unselects the previous button and updates the difficulty label and the
 * description. Confirming loads the level at the chosen difficulty, and closing also calls
 * UIManager.InitLevel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LvlLoadScreenNormalController : LvlLoadScreenBaseController
{
    [SerializeField]
    [Header(" кнопки уровней сложностей ")]
    private LvlStartButtonController easyModeButton;

    [SerializeField]
    private LvlStartButtonController normalModeButton;

    [SerializeField]
    private LvlStartButtonController hardModeButton;

    [SerializeField]
    private Text difficultName;

    [SerializeField]
    private Image imageLabel;

    private byte levelIndex;
    private LvlStartButtonController selectedButton;
    private Type previousScreenType;

    public void Init(byte levelIndex,
        Type _previousScreenType)
    {
        previousScreenType = _previousScreenType;
        this.levelIndex = levelIndex;
        // Cleared here so that a level whose progress selects no difficulty shows no leftover
        // label from an earlier Init.
        difficultName.text = string.Empty;

        Name = UITranslate.Translate(levelIndex, TranslateType.levelName);
        Sprite sprite;
        if(LvlScreenConfig.TryGetScreenSprite(levelIndex, out sprite)) {
            imageLabel.sprite = sprite;
        }

        easyModeButton.Init(LvlState.easy, OnSelectDifficult, OnConfirmLoadLevel);
        normalModeButton.Init(LvlState.medium, OnSelectDifficult, OnConfirmLoadLevel);
        hardModeButton.Init(LvlState.hard, OnSelectDifficult, OnConfirmLoadLevel);

        // With easy progress, only easy stays open and it is preselected. With medium, hard is
        // locked and normal is preselected. Hard and infinite progress leave all three open with
        // hard preselected. Locked progress locks and selects nothing, and any other value is
        // logged and throws.
        switch (LevelSaver.Levels[levelIndex].progress)
        {
            case LvlState.easy:
                normalModeButton.SetAsLocked();
                hardModeButton.SetAsLocked();
                easyModeButton.OnDifficultButtonClicked();
                break;
            case LvlState.medium:
                hardModeButton.SetAsLocked();
                normalModeButton.OnDifficultButtonClicked();
                break;
            case LvlState.hard:
            case LvlState.infinite:
                hardModeButton.OnDifficultButtonClicked();
                break;
            case LvlState.locked:
                break;
            default:
                Debug.LogError(LevelSaver.Levels[levelIndex].progress);
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnSelectDifficult(LvlStartButtonController newSelectedButton)
    {
        // The old selection is cleared only when a different button is picked, so clicking the
        // current button again keeps it selected.
        if (selectedButton != null && selectedButton != newSelectedButton)
        {
            selectedButton.UnselectButton();
        }
        difficultName.text = UITranslate.Translate((byte)newSelectedButton.DifficultLevel, TranslateType.levelType);

        selectedButton = newSelectedButton;
        // The description text is looked up by level index and the chosen difficulty.
        Description = selectedButton == null ? null : UITranslate.i.currLanguage[levelIndex, selectedButton.DifficultLevel];
    }

    public void OnConfirmLoadLevel(LvlState LvlState)
    {
        ApplicationManager.TryLoadBattleLvl(levelIndex, LvlState);
    }

    public override void CloseButtonClick()
    {
        base.CloseButtonClick();
        ApplicationManager.Instance.UIManager.InitLevel();
    }
}
