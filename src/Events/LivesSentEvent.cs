namespace Events
{
    /// <summary>
    /// Published when a request for lives has been sent successfully.
    /// </summary>
    public class LivesSentEvent
    {
    }
}
