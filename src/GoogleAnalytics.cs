// Stand-in for the game's Google Analytics screen logger: the screen view goes to the log.
using System.Collections;
using UnityEngine;

public static class GoogleAnalytics
{
    /// <summary>
    /// Screen view, run as a coroutine; logs and ends.
    /// </summary>
    public static IEnumerator LogScreen(string screenName)
    {
        Debug.Log("GoogleAnalytics: screen=" + screenName);
        yield break;
    }
}
