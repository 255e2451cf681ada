// Stands in for the mobile event tracker library (EventTracker, MobileEventTracker.Configuration): events are recorded in memory and printed, a line each; nothing else happens.
using System;
using System.Collections.Generic;

public class EventTracker
{
    private static EventTracker _instance;

    public static EventTracker Instance
    {
        get { return _instance ?? (_instance = new EventTracker()); }
    }

    /// <summary>Stub only: every JSON text passed to Send, in order.</summary>
    public static readonly List<string> StubSent = new List<string>();

    public MobileEventTracker.Configuration Configuration { get; set; }

    public void Send(string json)
    {
        StubSent.Add(json);
        Console.Out.WriteLine("[EventTracker] " + json);
    }
}

namespace MobileEventTracker
{
    public class Configuration
    {
        public Configuration(string appId, string appVersion, int sessionDuration, int maxPackageSize, bool useSyncWebRequests,
            string packetUrl, string singleUrl, bool isDebug)
        {
            AppId = appId;
            AppVersion = appVersion;
            SessionDuration = sessionDuration;
            MaxPackageSize = maxPackageSize;
            UseSyncWebRequests = useSyncWebRequests;
            PacketUrl = packetUrl;
            SingleUrl = singleUrl;
            IsDebug = isDebug;
        }

        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public int SessionDuration { get; set; }
        public int MaxPackageSize { get; set; }
        public bool UseSyncWebRequests { get; set; }
        public string PacketUrl { get; set; }
        public string SingleUrl { get; set; }
        public bool IsDebug { get; set; }
    }
}
