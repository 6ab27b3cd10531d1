/*
 * Connects the game to Google Play Games leaderboards through Unity's Social API.
 * TryInitPlayGamesServices activates the platform and starts sign-in. A successful sign-in sets
 * the shared IsAuthenticated flag and uploads the saved frag count of every level. ReportScore and
 * ShowLeaderboardUI first try that initialisation if the player is not signed in, then call
 * Social. Level indices map to leaderboard IDs by array position.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenter : MonoBehaviour
{
    static bool initWasCall = false;

    /// <summary>
    /// Leaderboard IDs indexed by level number 0 to 11; a level at or past the array length throws
    /// in ReportScore.
    /// </summary>
    static string[] BoardLevelsAndroid = new string[]
    {
        "LEADERBOARD_ID_LEVEL_01",
        "LEADERBOARD_ID_LEVEL_02",
        "LEADERBOARD_ID_LEVEL_03",
        "LEADERBOARD_ID_LEVEL_04",
        "LEADERBOARD_ID_LEVEL_05",
        "LEADERBOARD_ID_LEVEL_06",
        "LEADERBOARD_ID_LEVEL_07",
        "LEADERBOARD_ID_LEVEL_08",
        "LEADERBOARD_ID_LEVEL_09",
        "LEADERBOARD_ID_LEVEL_10",
        "LEADERBOARD_ID_LEVEL_11",
        "LEADERBOARD_ID_LEVEL_12"
    };

    public static bool IsAuthenticated = false;

    public static void TryInitPlayGamesServices()
    {
        if (initWasCall) {
            return;
        }
        PlayGamesPlatform.Activate();
        if (!IsAuthenticated) {
            // The callback may run later, so IsAuthenticated can still be false right after this
            // method returns.
            Social.localUser.Authenticate((bool authenticated) => {
                if (!authenticated || !Social.localUser.authenticated) {
                    IsAuthenticated = false;
                } else {
                    IsAuthenticated = true;
                    ReportScoreForAllLevels();
                }
            });
        }
        // Set after the first attempt whatever its outcome, so later calls stop at the guard and
        // never start authentication again.
        initWasCall = true;
    }
    private static void ReportScoreForAllLevels() {
        try {
            // Any exception, such as an index past the leaderboard array, ends the whole loop and
            // is only logged.
            for (byte i = 0; i < ApplicationManager.LvlCount; i++) {
                LevelInfo lvlInfo = LevelSaver.Get(i);
                ReportScore(lvlInfo.Frags, i);
            }
        }
        catch(Exception ex) {
            Debug.Log(ex);
        }
    }

    public static bool ReportScore(long score, int level)
    {
        // Zero and negative scores are never sent.
        if (score <= 0) {
            return false;
        }

        bool _success = false;

        if (!IsAuthenticated) {
            TryInitPlayGamesServices();
        }
        if (IsAuthenticated) {
            string leaderboardID = string.Empty;
            leaderboardID = BoardLevelsAndroid[level];

            // _success is returned as it stands when the method exits, so the result is true only
            // if Social ran this callback with success before then.
            Social.ReportScore(score, leaderboardID, (bool success) => _success = success);
        }

        return _success;
    }

    public static void ShowLeaderboardUI()
    {
        if (!IsAuthenticated) {
            TryInitPlayGamesServices();
        }
        Social.ShowLeaderboardUI();
    }

}
