/// <summary>
/// Logs statistics events: a finished registration per social network, invite and request counts, a
/// paid ad, and a reached level.
/// </summary>
public interface IFBStatController
{
    void LogCompletedRegistrationEvent(SocialNetworkType socialNetworkType);
    void LogInvite(int count);
    void LogRequest(int count);
    void LogPaidAd();
    void LogAchievedLevelEvent(int level);
}
