/// <summary>
/// Declares showing an ad and reporting that a session started.
/// </summary>
public interface IAdsController
{
    void ShowAd();
    void ReportSessionStarted();
}
