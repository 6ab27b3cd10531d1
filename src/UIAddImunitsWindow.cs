using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// окно добавления иммунитетов
/// </summary>
public class UIAddImunitsWindow : WindowDialog
{
    /// <summary>
    /// клик покупка за реальные деньги
    /// </summary>
    public void BuyClick()
    {
        // Opens the shop, whose Start shows tab 0; pauseControl is cleared before hiding so the
        // close does not touch the pause.
        ApplicationManager.Instance.UIManager.ShowScreen<UIShop>();
        pauseControl = false;
        IsShow = false;
        FlurryManager.AddImmunitsConfirmClick();
    }

    /// <summary>
    /// Клик закрытия окна
    /// </summary>
    public override void CloseButtonClick()
    {
        base.CloseButtonClick();
    }
}
