// Stand-in for UnityEngine's Social facade and UnityEngine.SocialPlatforms: a local platform that signs the user in at
// once, keeps reported scores in memory by leaderboard id and writes them to the log when the leaderboard UI is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Social and ISocialPlatform here carry only these calls; Unity's also include LoadScores,
    /// LoadAchievements, ReportProgress, CreateLeaderboard and ShowAchievementsUI, among others.
    /// </summary>
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get => active ??= new Local();
            set => active = value;
        }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>Unity's local (off-line) platform. Scores are kept per leaderboard id for the whole process.</summary>
    public class Local : ISocialPlatform
    {
        public static readonly Dictionary<string, List<long>> ReportedScores = new Dictionary<string, List<long>>();

        readonly LocalUser user;
        protected virtual string PlatformName => "Local";
        public Local() { user = new LocalUser(this); }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                if (!ReportedScores.TryGetValue(board, out var list)) ReportedScores[board] = list = new List<long>();
                list.Add(score);
                Debug.Log(PlatformName + ": score " + score + " reported to " + board);
            }
            else Debug.LogError(PlatformName + ": ReportScore while not signed in");
            callback?.Invoke(ok);
        }

        public void ShowLeaderboardUI() => Debug.Log(PlatformName + ": leaderboards " + (ReportedScores.Count == 0 ? "(no scores)" :
            string.Join("; ", ReportedScores.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + ": best " + kv.Value.Max()))));

        class LocalUser : ILocalUser
        {
            readonly Local platform;
            public LocalUser(Local platform) { this.platform = platform; }
            public string userName => "Player";
            public string id => "1000";
            public bool isFriend => false;
            public UserState state => UserState.Online;
            public bool authenticated { get; private set; }
            public bool underage => false;

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log(platform.PlatformName + ": " + userName + " signed in");
                callback?.Invoke(true);
            }
        }
    }
}
