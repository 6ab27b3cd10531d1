// Stand-in for the Google Play Games plugin (0.9.11): PlayGamesPlatform.Activate installs a platform that behaves like
// Unity's local one behind Social, plus the SDK types the plugin copies in src/GooglePlayGames/ need.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }
        protected override string PlatformName => "PlayGames";

        /// <summary>Makes the Play Games platform the one behind Social and returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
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
        public static T CheckNotNull<T>(T value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
            return value;
        }
    }
}
