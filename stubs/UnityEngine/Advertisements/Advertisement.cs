// Stand-in for UnityEngine.Advertisements (Advertisement, ShowOptions, ShowResult): a plain ads stand-in; an ad is always ready, and Show at once reports how the ad ended: Finished, unless a test sets StubResult to Skipped or Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Stub-only: how every shown ad ends; Finished unless a test sets it.</summary>
        public static ShowResult StubResult = ShowResult.Finished;

        public static void Initialize(string gameId) { }

        public static bool IsReady() { return true; }

        public static void Show(ShowOptions showOptions)
        {
            if (showOptions.resultCallback != null) showOptions.resultCallback(StubResult);
        }
    }
}
