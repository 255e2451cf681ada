// Stand-in for UnityEngine.Advertisements (Advertisement, ShowOptions, ShowResult): a plain ads stand-in; Initialize is recorded, no ad is ever ready, and Show reports Failed at once, so the stand-in itself never grants a reward.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static partial class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }
        public static bool testMode { get; private set; }
        public static string version { get { return "stub"; } }
        /// <summary>Stub-only: the game id given to Initialize and the placement last asked to show (null for the default).</summary>
        public static string GameId { get; private set; }
        public static string LastShowRequest { get; private set; }
        public static int ShowRequests { get; private set; }

        public static void Initialize(string gameId) { Initialize(gameId, false); }
        public static void Initialize(string gameId, bool testMode)
        {
            GameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady() { return false; }
        public static bool IsReady(string placementId) { return false; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            LastShowRequest = placementId;
            ShowRequests++;
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
