/*
 * Drives one menu button through five display states, each of which sets whether the button is
 * interactable, the price label and its colour, the no-money overlay and the selection mark. A
 * first click on a Normal, NeedEnergy or NeedUnlock button only switches it to Active. A click in
 * any other state raises the accept event instead, so buying takes two taps. Every click raises
 * the selection event first, before any state change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BasePodButtonController : MonoBehaviour
{
    /// <summary>
    /// The values are numbered explicitly, and SetButtonState throws for any value outside these
    /// five.
    /// </summary>
    public enum PodButtonStates {
        Normal = 0,
        Active = 1,
        NeedUnlock = 2,
        NeedEnergy = 3,
        Disabled = 4,
    }

    [SerializeField] protected Button button;
    [SerializeField] protected Text costText;
    [SerializeField] protected Image noMoneyImage;
    [SerializeField] protected Image selectMarkImage;

    /// <summary>
    /// Changed only by SetButtonState. The mediators read it so they can skip refreshing a button
    /// that the player has selected.
    /// </summary>
    private PodButtonStates currentState;
    /// <summary>
    /// Energy prices show in white and donate prices in yellow; only NeedUnlock uses the yellow
    /// colour.
    /// </summary>
    private Color energyPriceColor = Color.white;
    private Color donatPriceColor = Color.yellow;

    public event Action<BasePodButtonController> OnButtonSelected;
    public event Action<BasePodButtonController> OnButtonAccepted;

    public PodButtonStates CurrentState {
        get { return currentState; }
    }

    /// <summary>
    /// Replaces only the RGB channels and keeps the label's current alpha, so a faded label stays
    /// faded when its price colour switches.
    /// </summary>
    private Color costTextColor {
        get { return costText.color; }
        set { costText.color = new Color(value.r, value.g, value.b, costText.color.a); }
    }

    /// <summary>
    /// Selection is raised before the state check, so a listener that changes this button's state
    /// inside that handler decides which branch runs below.
    /// </summary>
    public void OnButtonClicked() {
        if (OnButtonSelected != null) { OnButtonSelected(this); }

        if (CurrentState == PodButtonStates.Normal || 
            CurrentState == PodButtonStates.NeedEnergy || 
            CurrentState == PodButtonStates.NeedUnlock) {
                SetButtonState(PodButtonStates.Active);
        } else {
            if (OnButtonAccepted != null) { OnButtonAccepted(this); };
        }
    }

    /// <summary>
    /// The price is written only in Normal, NeedUnlock and NeedEnergy. Active keeps whatever text
    /// and colour the previous state left, and Disabled hides the label, so the default 0 shows
    /// only when a priced state is set without a price.
    /// </summary>
    public void SetButtonState(PodButtonStates state, int price = 0) {
        currentState = state;

        switch (state) {
            case PodButtonStates.Normal:
                button.interactable = true;
                costText.enabled = true;
                costText.text = price.ToString();
                costTextColor = energyPriceColor;                                
                noMoneyImage.enabled = false;
                selectMarkImage.enabled = false;
                break;
            case PodButtonStates.Active:
                button.interactable = true;
                costText.enabled = true;
                noMoneyImage.enabled = false;
                selectMarkImage.enabled = true;
                break;
            case PodButtonStates.NeedUnlock:
                button.interactable = true;
                costText.enabled = true;
                costText.text = price.ToString();
                costTextColor = donatPriceColor;
                noMoneyImage.enabled = true;
                selectMarkImage.enabled = false;
                break;      
            case PodButtonStates.NeedEnergy:
                button.interactable = true;
                costText.enabled = true;
                costText.text = price.ToString();
                costTextColor = energyPriceColor;
                noMoneyImage.enabled = true;
                selectMarkImage.enabled = false;
                break;
            case PodButtonStates.Disabled:
                button.interactable = false;
                costText.enabled = false;
                // The no-money image stays visible on a disabled button even though its price
                // label is hidden.
                noMoneyImage.enabled = true;
                selectMarkImage.enabled = false;
                break;
            default:
                throw new ArgumentOutOfRangeException("state");
        }
    }

    private Color GetColorOnlyRGB(Color newColor, Color oldColor) {
        return new Color(newColor.r, newColor.g, newColor.b, oldColor.a);        
    }
}
