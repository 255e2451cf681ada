namespace Events
{
    /// <summary>
    /// Asks to log out of the current social network.
    /// </summary>
    public class SocialLogoutRequested
    {
    }
}
