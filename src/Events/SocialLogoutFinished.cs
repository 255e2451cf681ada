namespace Events
{
    /// <summary>
    /// Published when a social logout has finished.
    /// </summary>
    public class SocialLogoutFinished
    {
    }
}
