/*
 * An analytics worker that configures the shared EventTracker once at construction and then sends
 * each analytics object as its JSON string.
 */
using UnityEngine;
using Zenject;

public class CustomAnalyticsWorker : IAnalyticsWorker
{
    public CustomAnalyticsWorker(CustomWorkerAnalyticsInitData data)
    {
        MobileEventTracker.Configuration config = new MobileEventTracker.Configuration(
        data.analyticsID, "1.0", 
        0, 10, true, 
        "http://tracker.example/packet", 
        "http://tracker.example/in", false);

        // These assignments run after the Configuration constructor, so they are the values in
        // effect for the URLs, session duration, package size, sync mode and debug flag.
        config.PacketUrl = "http://tracker.example/packet";
        config.SingleUrl = "http://tracker.example/in";
        config.SessionDuration = 10;
        config.MaxPackageSize = 10;
        config.UseSyncWebRequests = false;
        config.IsDebug = false;

        EventTracker.Instance.Configuration = config;
    }

    public void SendObject(IAnalyticsObject @object)
    {
        string id = @object.ToDictionary()["event_id"].ToString();
        string json = @object.ToJsonString();
        EventTracker.Instance.Send(json);
    }
}

public class CustomWorkerAnalyticsInitData
{
    public string SingleUrl;
    public string PackageUrl;
    public int MaxPackageSize;
    public int SessionDuration;
    public string analyticsID;
}
