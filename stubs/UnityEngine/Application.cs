// Stand-in for UnityEngine's Application, Screen, SleepTimeout and Handheld, with the enums they use; the editor's play mode.
using System;

namespace UnityEngine
{
    // Unity's names and values (SelectedInstance keeps one toggle per name, in Enum.GetNames order).
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, FlashPlayer = 15,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27, SamsungTVPlayer = 28, WiiU = 30, tvOS = 31, Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public sealed class Application
    {
        internal static int s_LoadedLevel;
        internal static string s_LoadedLevelName = "";

        /// <summary>
        /// Always true here, as if the editor were in play mode; Unity returns false in the editor
        /// outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Fixed to WindowsEditor whatever the host system is, so every platform check in game code
        /// takes the Windows editor path; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
        public static int loadedLevel => s_LoadedLevel;
        public static string loadedLevelName => s_LoadedLevelName;
        public static int levelCount => Engine.s_Scenes.Count;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // From the process's language (LC_ALL, LC_MESSAGES, then LANG): "ru_RU.UTF-8" gives Russian; C or unset gives English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = null;
                foreach (var v in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
                    if (!string.IsNullOrEmpty(lang = Environment.GetEnvironmentVariable(v))) break;
                if (string.IsNullOrEmpty(lang) || lang == "C" || lang.StartsWith("C.") || lang == "POSIX") return SystemLanguage.English;
                switch (lang.Split('_', '.', '@', '-')[0].ToLowerInvariant())
                {
                    case "af": return SystemLanguage.Afrikaans; case "ar": return SystemLanguage.Arabic;
                    case "eu": return SystemLanguage.Basque; case "be": return SystemLanguage.Belarusian;
                    case "bg": return SystemLanguage.Bulgarian; case "ca": return SystemLanguage.Catalan;
                    case "zh": return SystemLanguage.Chinese; case "cs": return SystemLanguage.Czech;
                    case "da": return SystemLanguage.Danish; case "nl": return SystemLanguage.Dutch;
                    case "en": return SystemLanguage.English; case "et": return SystemLanguage.Estonian;
                    case "fo": return SystemLanguage.Faroese; case "fi": return SystemLanguage.Finnish;
                    case "fr": return SystemLanguage.French; case "de": return SystemLanguage.German;
                    case "el": return SystemLanguage.Greek; case "he": return SystemLanguage.Hebrew;
                    case "hu": return SystemLanguage.Hungarian; case "is": return SystemLanguage.Icelandic;
                    case "id": return SystemLanguage.Indonesian; case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese; case "ko": return SystemLanguage.Korean;
                    case "lv": return SystemLanguage.Latvian; case "lt": return SystemLanguage.Lithuanian;
                    case "nb": case "nn": case "no": return SystemLanguage.Norwegian; case "pl": return SystemLanguage.Polish;
                    case "pt": return SystemLanguage.Portuguese; case "ro": return SystemLanguage.Romanian;
                    case "ru": return SystemLanguage.Russian; case "sr": case "hr": return SystemLanguage.SerboCroatian;
                    case "sk": return SystemLanguage.Slovak; case "sl": return SystemLanguage.Slovenian;
                    case "es": return SystemLanguage.Spanish; case "sv": return SystemLanguage.Swedish;
                    case "th": return SystemLanguage.Thai; case "tr": return SystemLanguage.Turkish;
                    case "uk": return SystemLanguage.Ukrainian; case "vi": return SystemLanguage.Vietnamese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // Scene loads happen at the end of the current frame.
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static void LoadLevel(string name) => Engine.RequestLoad(SceneIndexOrLog(name));
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoadAsync(index);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoadAsync(SceneIndexOrLog(name));
        static int SceneIndexOrLog(string name)
        {
            int i = Engine.SceneIndex(name);
            if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }

        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Debug.Log("Application.Quit: ignored in the editor");
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
        public static void CaptureScreenshot(string filename, int superSize) => Screenshot.Write(filename, Math.Max(1, superSize));

        internal static void Reset()
        {
            s_LoadedLevel = 0;
            s_LoadedLevelName = "";
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// The fullscreen argument is ignored and width and height change at once; Unity also
        /// applies the fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        internal static void Reset() { width = 1280; height = 720; sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Handheld
    {
        /// <summary>
        /// Only logs; on a handheld device Unity makes it vibrate.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}
