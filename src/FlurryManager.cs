// Stand-in for the game's Flurry analytics wrapper: each event and its values go to the log.
using UnityEngine;

/// <summary>
/// One method per analytics event.
/// </summary>
public static class FlurryManager
{
    /// <summary>
    /// Each event method passes its event name and then alternating field names and values to Log.
    /// </summary>
    public static void ScreenOpened(string levelName, string screenName)
    {
        Log("ScreenOpened", "level", levelName, "screen", screenName);
    }

    public static void StartBattleClick(byte lvlNo, string gameMode)
    {
        Log("StartBattleClick", "level", lvlNo, "mode", gameMode);
    }

    public static void ShopPurchaseClick(string itemTitle)
    {
        Log("ShopPurchaseClick", "item", itemTitle);
    }

    public static void ShopTabClick(int tabIndex)
    {
        Log("ShopTabClick", "tab", tabIndex);
    }

    public static void FacebookShareClick()
    {
        Log("FacebookShareClick");
    }

    public static void InBattlePurchaseConvert(int price)
    {
        Log("InBattlePurchaseConvert", "price", price);
    }

    public static void InBattlePurchaseConfirm(string itemTitle)
    {
        Log("InBattlePurchaseConfirm", "item", itemTitle);
    }

    public static void InBattlePurchaseCansel(string itemTitle)
    {
        Log("InBattlePurchaseCansel", "item", itemTitle);
    }

    public static void AddImmunitsConfirmClick()
    {
        Log("AddImmunitsConfirmClick");
    }

    /// <summary>
    /// Writes "Flurry: event name=value, ..." to the log.
    /// </summary>
    private static void Log(string eventName, params object[] namesAndValues)
    {
        var line = new System.Text.StringBuilder("Flurry: ").Append(eventName);
        // Names and values are read in pairs, i stepping by two; the first pair follows a space
        // and later ones follow ", ", so two pairs give "Flurry: ScreenOpened level=L, screen=S".
        // A trailing name with no value is dropped, and an event with no pairs logs only its name,
        // as in "Flurry: FacebookShareClick".
        for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            line.Append(i == 0 ? " " : ", ").Append(namesAndValues[i]).Append('=').Append(namesAndValues[i + 1]);
        Debug.Log(line.ToString());
    }
}
