namespace Events
{
    /// <summary>
    /// Asks for the task data to be written into the analytics event.
    /// </summary>
    public class RequestWriteTaskData
    {
        public AnalyticsEvent AnalyticsEvent { get; private set; }

        public RequestWriteTaskData(AnalyticsEvent analyticsEvent)
        {
            AnalyticsEvent = analyticsEvent;
        }
    }
}
