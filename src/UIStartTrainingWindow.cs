/*
 * Training prompt closed only by its OK button; the close button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartTrainingWindow : WindowDialog
{
    public Toggle toggle;

    public void OkClick()
    {
        IsShow = false;
    }

    public override void CloseButtonClick()
    {
        //отключено
    }
}
