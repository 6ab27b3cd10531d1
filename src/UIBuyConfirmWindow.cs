/*
 * Confirms a purchase paid in donate currency: BuyEnergy or BuyContent shows the window and sets
 * buyEnergy, price and the labels, which ConfirmClick then reads. ConfirmClick sends a short
 * balance to the add-immunits dialog and otherwise completes the energy or content purchase
 * through InBattlePurchase; closing cancels the pending purchase.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// окно подтверждения покупки
/// </summary>
public class UIBuyConfirmWindow : WindowDialog
{
    /// <summary>
    /// Заголовок
    /// </summary>
    public Text title;
    /// <summary>
    /// цена
    /// </summary>
    public Text immunitsCount;

    /// <summary>
    /// флаг покупки энергии
    /// </summary>
    private bool buyEnergy;

    /// <summary>
    /// цена
    /// </summary>
    private int price;

    /// <summary>
    /// данные для покупки
    /// </summary>
    private ContentType type;
    /// <summary>
    /// Item id within type, kept for ConfirmClick to pass back with the content purchase.
    /// </summary>
    private int sbi;

    //покупка энергии
    public void BuyEnergy(float energyCount)
    {
        IsShow = true;
        buyEnergy = true;
        title.text = UITranslate.Translate(1, TranslateType.ToFormat);
        // Cost is the energy divided by Money.convertK, rounded up: with a convertK of 10, 25
        // energy costs 3.
        price = Mathf.CeilToInt(energyCount / Money.convertK);
        immunitsCount.text = price.ToString();
    }

    //Данные для покупки
    public void BuyContent(ContentType _type, int _sbi)
    {
        IsShow = true;
        buyEnergy = false;
        type = _type;
        sbi = _sbi;

        //Поиск в базе данных
        IBaseInformation sbiInfo = StaticBaseInformation.GetSbiInfo(_type, _sbi);
        price = sbiInfo.DonatCost;
        title.text = sbiInfo.Name;
        immunitsCount.text = price.ToString();
    }

    //Клик подтверждения покупки
    public void ConfirmClick()
    {
        // A short balance cancels the pending purchase and clears pauseControl before hiding, then
        // opens the add-immunits dialog; nothing is spent.
        if (Profile.donateMoney < price)
        {
            InBattlePurchase.CanselPurchase();
            pauseControl = false;
            IsShow = false;
            ApplicationManager.Instance.UIManager.ShowDialog<UIAddImunitsWindow>();
            return;
        }

        if (buyEnergy)
        {
            Money.i.ConvertToEnergy(price);
            InBattlePurchase.ConfirmEnergyPurchase();
            FlurryManager.InBattlePurchaseConvert(price);
        }
        else
        {
            InBattlePurchase.ComfirmContentPurchase(type, sbi);
            // For content purchases title.text holds the item's name, so it doubles as the
            // analytics label.
            FlurryManager.InBattlePurchaseConfirm(title.text);
        }

        IsShow = false;
    }

    //Клик закрытия окна
    public override void CloseButtonClick()
    {
        InBattlePurchase.CanselPurchase();
        FlurryManager.InBattlePurchaseCansel(title.text);
        base.CloseButtonClick();
    }
}
