/// <summary>
/// Ends the task when a restored product is reported.
/// </summary>
public class RestorePurchaseShopTask : BasePurchaseTask
{
    public RestorePurchaseShopTask(UIShop shop) : base(shop)
    {
    }

    private void OnRestoredPurchased(string productId)
    {
        FireEndEvent();
    }
}
