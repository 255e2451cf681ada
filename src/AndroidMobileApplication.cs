/// <summary>
/// Static access for windows to the app's analytics: Instance is the bound AnalyticsController,
/// which holds the bundle version and builds the invite events.
/// </summary>
public static class AndroidMobileApplication
{
    public static AnalyticsController Instance
    {
        get { return AnalyticsController.Instance; }
    }
}
