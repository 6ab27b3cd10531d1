using AppStore;

/// <summary>
/// Asks the store to restore purchases and ends when it reports a restored product or answers
/// that it has restored all it had.
/// </summary>
public class RestorePurchaseShopTask : BasePurchaseTask
{
    public RestorePurchaseShopTask(UIShop shop) : base(shop)
    {
    }

    public override void StartTask()
    {
        Store.PurchaseRestored += OnRestoredPurchased;
        Store.RestoreFinished += OnRestoreFinished;
        Store.RestorePurchases();
    }

    public override void UnInit()
    {
        Store.PurchaseRestored -= OnRestoredPurchased;
        Store.RestoreFinished -= OnRestoreFinished;
    }

    private void OnRestoredPurchased(string productId)
    {
        FireEndEvent();
    }

    private void OnRestoreFinished(int restoredCount)
    {
        FireEndEvent();
    }
}
