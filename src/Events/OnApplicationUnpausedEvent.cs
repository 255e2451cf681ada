namespace Events
{
    /// <summary>
    /// Published when the application resumes from pause.
    /// </summary>
    public class OnApplicationUnpausedEvent
    {
    }
}
