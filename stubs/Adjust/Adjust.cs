// Stands in for the Adjust SDK: the launch call is recorded in memory and printed; nothing else happens.
using System;
using System.Collections.Generic;

public static class Adjust
{
    /// <summary>Stub only: every call made, as "appDidLaunch token environment logLevel eventBuffering".</summary>
    public static readonly List<string> StubCalls = new List<string>();

    public static void appDidLaunch(string appToken, com.adjust.sdk.AdjustUtil.AdjustEnvironment environment,
        com.adjust.sdk.AdjustUtil.LogLevel logLevel, bool eventBuffering)
    {
        StubCalls.Add("appDidLaunch " + appToken + " " + environment + " " + logLevel + " " + eventBuffering);
        Console.Out.WriteLine("[Adjust] " + StubCalls[StubCalls.Count - 1]);
    }
}

namespace com.adjust.sdk
{
    public static class AdjustUtil
    {
        public enum AdjustEnvironment
        {
            Sandbox,
            Production
        }

        public enum LogLevel
        {
            Verbose = 1,
            Debug,
            Info,
            Warn,
            Error,
            Assert
        }
    }
}
