namespace Events
{
    /// <summary>
    /// Asks for the auth platform to be written into the analytics event.
    /// </summary>
    public class WriteAuthPlatformRequested
    {
        public AnalyticsEvent AnalyticsEvent { get; private set; }

        public WriteAuthPlatformRequested(AnalyticsEvent analyticsEvent)
        {
            AnalyticsEvent = analyticsEvent;
        }
    }
}
