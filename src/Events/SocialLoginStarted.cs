namespace Events
{
    /// <summary>
    /// Published when a social login starts.
    /// </summary>
    public class SocialLoginStarted
    {
    }
}
