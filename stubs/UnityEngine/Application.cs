// Stand-in for UnityEngine.Application and its enums: platform (LinuxPlayer), language, reachability, paths, identity, OpenURL (printed) and Quit (recorded for the host and tests), and the log callbacks that Debug feeds.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
        IPhonePlayer, XBOX360, PS3, Android, NaCl, FlashPlayer, LinuxPlayer, LinuxEditor, WebGLPlayer,
        WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, WP8Player, BlackBerryPlayer, TizenPlayer, PSP2, PS4, PSM,
        XboxOne, SamsungTVPlayer, WiiU, tvOS, Switch,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback s_registered, s_registeredThreaded;
        static string s_persistent, s_data, s_cache;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static void RegisterLogCallback(LogCallback handler) { s_registered = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_registeredThreaded = handler; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            foreach (LogCallback cb in new[] { s_registered, s_registeredThreaded, logMessageReceived, logMessageReceivedThreaded })
            {
                if (cb == null) continue;
                try { cb(condition, stackTrace, type); }
                catch (Exception e) { Console.Out.WriteLine("[Exception] in log callback: " + e); }
            }
        }

        // Settable here so the host and tests can choose; Unity's are read-only.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get; set; }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Always true here, where Unity reports whether the player window has focus.
        /// </summary>
        public static bool isFocused { get { return true; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.example.game";
        public static string identifier { get { return bundleIdentifier; } set { bundleIdentifier = value; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        /// <summary>
        /// A fixed string here, where Unity gives the version of the running engine.
        /// </summary>
        public static string unityVersion { get { return "5.6.0f1"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>Default folders: under $GAME_DATA_PATH, else a "game-data" folder in the system temp folder.</summary>
        public static string persistentDataPath { get { return Dir(ref s_persistent, "persistent"); } set { s_persistent = value; } }
        public static string dataPath { get { return Dir(ref s_data, "data"); } set { s_data = value; } }
        public static string temporaryCachePath { get { return Dir(ref s_cache, "cache"); } set { s_cache = value; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        static string Dir(ref string field, string leaf)
        {
            if (field == null)
            {
                string root = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "game-data");
                field = Path.Combine(root, leaf);
            }
            Directory.CreateDirectory(field);
            return field;
        }

        /// <summary>Stub-only: the last URL given to OpenURL.</summary>
        public static string LastOpenedUrl { get; private set; }
        /// <summary>Stub-only: true once Quit was called.</summary>
        public static bool HasQuit { get; private set; }

        public static void OpenURL(string url) { LastOpenedUrl = url; Console.Out.WriteLine("[OpenURL] " + url); }

        public static void Quit() { Quit(0); }
        /// <summary>
        /// exitCode is ignored and nothing exits: this records the quit and broadcasts
        /// OnApplicationQuit, where Unity closes the player with that code; a second call does
        /// nothing.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (HasQuit) return;
            HasQuit = true;
            Engine.Broadcast("OnApplicationQuit");
        }

        /// <summary>Back to the defaults (Engine.Reset calls it): platform, language, reachability, editor flag,
        /// quit and URL records, screen size.</summary>
        internal static void ResetState()
        {
            LastOpenedUrl = null;
            HasQuit = false;
            platform = RuntimePlatform.LinuxPlayer;
            isEditor = false;
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.width = 1024;
            Screen.height = 768;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
