namespace Events
{
    /// <summary>
    /// Published when a social logout starts.
    /// </summary>
    public class SocialLogoutStarted
    {
    }
}
