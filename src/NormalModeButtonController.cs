/*
 * Sets up one level button in the normal-mode menu from the level's progress and its side. Init
 * picks left or right background sprites and sets hover and press sprites. It lights the mode
 * icons up to the reached difficulty and disables the button for locked levels. A click hands the
 * stored level index to the callback given to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NormalModeButtonController : MonoBehaviour
{
    [Header("картинка бэкграунда")]
    [SerializeField] private Image backgroundImage;

    // ***********************************************************

    [Header("спрайты залоченных режимов")]
    [SerializeField] private Sprite lockedEasyModeSprite;
    [SerializeField] private Sprite lockedNormalModeSprite;
    [SerializeField] private Sprite lockedHardModeSprite;

    // ***********************************************************

    [Header("спрайты режимов выделенного уровня")]
    [SerializeField] private Sprite activeEasyModeSprite;
    [SerializeField] private Sprite aсtiveNormalModeSprite;
    [SerializeField] private Sprite activeHardModeSprite;

    // ***********************************************************

    [Header("картинки режимов игры")]
    [SerializeField] private Image easyModeImage;
    [SerializeField] private Image normalModeImage;
    [SerializeField] private Image hardModeImage;

    // ***********************************************************

    [Header("спрайты залоченных уровней")]
    [SerializeField] private Sprite leftLockedBackgroundSprite;
    [SerializeField] private Sprite rightLockedBackgroundSprite;

    [Header("спрайты полностью пройденных уровней")]
    [SerializeField] private Sprite leftUnlockedNormal;
    [SerializeField] private Sprite leftUnlockedActive;
    [SerializeField] private Sprite rightUnlockedNormal;
    [SerializeField] private Sprite rightUnlockedActive;

    [Header("бекграунды для левосторонних кнопок")]
    [SerializeField] private Sprite leftNormalBackgroundSprite;
    [SerializeField] private Sprite leftActiveBackgroundSprite;

    // ***********************************************************

    [Header("бекграунды для правосторонних кнопок")]
    [SerializeField] private Sprite rightNormalBackgroundSprite;
    [SerializeField] private Sprite rightActiveBackgroundSprite;

    // ***********************************************************

    [SerializeField] private Text levelNameText;

    // ***********************************************************

    [SerializeField] private Button button;

    // ***********************************************************

    private Action<int> onClickAction;

    private int levelIndex;

    // ***********************************************************

    public void Init(string levelName, int levelIndex, Action<int> onClickAction, LvlState lvlState, bool isLeft, bool isLockedLevels)
    {
        this.onClickAction = onClickAction;

        this.levelIndex = levelIndex;

        levelNameText.text = levelName;

        // The locked background and hidden name apply only when isLockedLevels is set; otherwise a
        // locked level keeps the normal background, though the switch below still makes it
        // non-interactive.
        if (isLockedLevels && lvlState == LvlState.locked)
        {
            button.interactable = false;

            backgroundImage.sprite = isLeft ? leftLockedBackgroundSprite : rightLockedBackgroundSprite;

           // Hover and press reuse the locked background, so the disabled button shows no state
           // change.
           var normalState = new SpriteState
            {
                highlightedSprite = isLeft ? leftLockedBackgroundSprite : rightLockedBackgroundSprite,
                pressedSprite = isLeft ? leftLockedBackgroundSprite : rightLockedBackgroundSprite
            };
            button.spriteState = normalState;

            levelNameText.gameObject.SetActive(false);
        }
        else
        {
            backgroundImage.sprite = isLeft ? leftNormalBackgroundSprite : rightNormalBackgroundSprite;

            // Unlocked buttons switch to the active background on hover and press.
            var normalState = new SpriteState
            {
                highlightedSprite = isLeft ? leftActiveBackgroundSprite : rightActiveBackgroundSprite,
                pressedSprite = isLeft ? leftActiveBackgroundSprite : rightActiveBackgroundSprite
            };
            button.spriteState = normalState;
        }
      
        // Mode icons light up cumulatively: easy lights one, medium two, hard all three.
        switch (lvlState)
        {
            case LvlState.locked:
                button.interactable = false;
                easyModeImage.sprite = lockedEasyModeSprite;
                normalModeImage.sprite = lockedNormalModeSprite;
                hardModeImage.sprite = lockedHardModeSprite;
                break;
            case LvlState.easy:
                easyModeImage.sprite = activeEasyModeSprite;
                normalModeImage.sprite = lockedNormalModeSprite;
                hardModeImage.sprite = lockedHardModeSprite;
                break;
            case LvlState.medium:
                easyModeImage.sprite = activeEasyModeSprite;
                normalModeImage.sprite = aсtiveNormalModeSprite;
                hardModeImage.sprite = lockedHardModeSprite;
                break;
            case LvlState.hard:
                easyModeImage.sprite = activeEasyModeSprite;
                normalModeImage.sprite = aсtiveNormalModeSprite;
                hardModeImage.sprite = activeHardModeSprite;
                break;
            // Infinite swaps the background and hover and press sprites for the fully-completed
            // set and leaves the mode icons as they were.
            case LvlState.infinite:

                backgroundImage.sprite = isLeft ? leftUnlockedNormal : rightUnlockedNormal;

                var unlockedButtonstate = new SpriteState
                {
                    highlightedSprite = isLeft ? leftUnlockedActive : rightUnlockedActive,
                    pressedSprite = isLeft ? leftUnlockedActive : rightUnlockedActive
                };
                button.spriteState = unlockedButtonstate;
                
                break;
            default:
                throw new ArgumentOutOfRangeException("lvlState");
        }
    }

    /// <summary>
    /// Needs Init first, since onClickAction is unset until then.
    /// </summary>
    public void OnButtonClick()
    {
        onClickAction(levelIndex);
    }
}
