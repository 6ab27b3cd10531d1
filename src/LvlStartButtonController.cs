/*
 * Drives one difficulty button with its confirm button. A difficulty click hides its image,
 * reveals confirm and reports itself through selectCallback; confirm passes the stored LvlState to
 * confirmCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlStartButtonController : MonoBehaviour
{
    [SerializeField]
    private Button difficultButton;

    [SerializeField]
    private Button confirmButton;

    private System.Action<LvlState> confirmCallback;

    private System.Action<LvlStartButtonController> selectCallback;

    private bool isNeedConfirm;

    public LvlState DifficultLevel
    {
        get
        {

            return lvlstate;
        }
    }


    private LvlState lvlstate;

   
    /// <summary>
    /// Must run before any click, since both handlers call the stored callbacks; confirm starts
    /// hidden.
    /// </summary>
    public void Init(LvlState lvlstate, System.Action<LvlStartButtonController> selectCallback, System.Action<LvlState> confirmCallback)
    {

        confirmButton.gameObject.SetActive(false);

        this.selectCallback = selectCallback;
        this.confirmCallback = confirmCallback;
        this.lvlstate = lvlstate;

    }

    public void SetAsLocked()
    {
        confirmButton.gameObject.SetActive(false);
        difficultButton.interactable = false;
    }


    /// <summary>
    /// Reverses what OnDifficultButtonClicked shows: the difficulty image returns and confirm
    /// hides.
    /// </summary>
    public void UnselectButton()
    {
        difficultButton.image.enabled = true;
        confirmButton.gameObject.SetActive(false);
    }
    

    public void OnDifficultButtonClicked()
    {
        difficultButton.image.enabled = false;
        confirmButton.gameObject.SetActive(true);

        selectCallback(this);
    }

    public void OnConfirmButtonClicked()
    {
        confirmCallback(lvlstate);
    }
}
