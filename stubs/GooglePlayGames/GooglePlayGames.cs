// Stand-in for the Google Play Games plugin (0.9.11): PlayGamesPlatform.Activate installs a platform that behaves like
// Unity's local one behind Social and shows its leaderboard UI on the screen, plus the SDK types the plugin copies in
// src/GooglePlayGames/ need.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local, ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        protected override string PlatformName => "PlayGames";

        /// <summary>Makes the Play Games platform the one behind Social and returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Logged as Local does, and shown as an overlay: a row per leaderboard with its best score; a click closes it.</summary>
        public new void ShowLeaderboardUI()
        {
            base.ShowLeaderboardUI();
            var ui = new GameObject("Leaderboards");
            ui.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => UnityEngine.Object.Destroy(ui));
            foreach (var board in ReportedScores.OrderBy(kv => kv.Key, StringComparer.Ordinal))
            {
                var row = new GameObject(board.Key);
                row.transform.SetParent(ui.transform);
                row.AddComponent<UnityEngine.UI.Text>().text = board.Value.Max().ToString();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);
        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
        void OnStateSaved(bool success, int slot);
    }
}

namespace GooglePlayGames.Native
{
    using GooglePlayGames.BasicApi;

    /// <summary>Internal in the real SDK; public here because the plugin copy lives in another assembly.</summary>
    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null) throw new ArgumentNullException();
            return value;
        }
    }
}
