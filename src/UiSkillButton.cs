/*
 * Drives one spell button. It holds the spell id, a cost label and pairs of locked and open
 * sprites. SetButtonSkillState turns a state into a sprite pair, clickability and cost label look.
 * Normal gives open sprites with a white price. NeedUnlock and NeedEnergy give locked sprites with
 * a yellow price, and the button stays clickable. Disabled gives open sprites, a button that
 * cannot be clicked and a hidden label. Active changes nothing, and any other value throws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiSkillButton : MonoBehaviour
{
    [SerializeField] private Sprite lockedSkillSprite;
    [SerializeField] private Sprite lockedSkillSpriteHighlited;
    [SerializeField] private Sprite openSkillSprite;
    [SerializeField] private Sprite openSkillSpriteHighlited;
    [SerializeField] private Button button;
    [SerializeField] private int idInStaticBaseInformation;
    [SerializeField] private Text costText;

    public int IdInStaticBaseInformation
    {
        get { return idInStaticBaseInformation;}
    }

    public void Init(int cost)
    {
        costText.text = cost.ToString();
    }

    /// <summary>
    /// The price passed here overwrites the text set by Init in every state that shows the label.
    /// </summary>
    public void SetButtonSkillState(BasePodButtonController.PodButtonStates state, int price)
    {
        Color normalColor = Color.white;
        Color alertColor = Color.yellow;

        switch (state)
        {
            case BasePodButtonController.PodButtonStates.Normal:
                SetButtonsSprite(openSkillSprite, openSkillSpriteHighlited);
                button.interactable = true;
                costText.enabled = true;
                costText.color = normalColor;
                costText.text = price.ToString();
                break;
            case BasePodButtonController.PodButtonStates.Active:
                break;
            case BasePodButtonController.PodButtonStates.NeedUnlock:
                SetButtonsSprite(lockedSkillSprite, lockedSkillSpriteHighlited);
                button.interactable = true;
                costText.enabled = true;
                costText.text = price.ToString();
                costText.color = alertColor;
                break;
            case BasePodButtonController.PodButtonStates.NeedEnergy:
                SetButtonsSprite(lockedSkillSprite, lockedSkillSpriteHighlited);
                button.interactable = true;
                costText.enabled = true;
                costText.text = price.ToString();
                costText.color = alertColor;
                break;
            case BasePodButtonController.PodButtonStates.Disabled:
                SetButtonsSprite(openSkillSprite, openSkillSpriteHighlited);
                button.interactable = false;
                // Only the label is hidden; its text and colour are kept and set again by the next
                // visible state.
                costText.enabled = false;
                break;
            default:
                throw new ArgumentOutOfRangeException("state");
        }
    }

    void SetButtonsSprite(Sprite newNormalSprite, Sprite newHighlitedSprite)
    {
        // A fresh SpriteState replaces the whole set. Highlighted and disabled use the normal
        // sprite and pressed uses the highlighted one, so a locked button shows
        // lockedSkillSpriteHighlited only while it is pressed.
        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = newNormalSprite;
        spriteState.pressedSprite = newHighlitedSprite;
        spriteState.disabledSprite = newNormalSprite;
        button.spriteState = spriteState;
        button.image.sprite = newNormalSprite;
    }
}
