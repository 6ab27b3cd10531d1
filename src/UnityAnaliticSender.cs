// Stand-in for the game's Unity Analytics sender: the events go to the log.
using UnityEngine;

public static class UnityAnaliticSender
{
    private static bool initialized;

    /// <summary>
    /// Starts sending: from now on each completed level is logged. Later calls do nothing.
    /// </summary>
    public static void Init()
    {
        if (initialized)
            return;
        initialized = true;
        BattleManager.OnCompleteLevelAnaliticData += OnCompleteLevel;
        Debug.Log("UnityAnalytics: Init");
    }

    private static void OnCompleteLevel(int sceneIndex, int gameMode, int energy, bool flag)
    {
        Debug.Log("UnityAnalytics: CompleteLevel scene=" + sceneIndex + ", mode=" + gameMode + ", energy=" + energy + ", flag=" + flag);
    }
}
