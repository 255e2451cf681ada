namespace Events.WindowsEvents
{
    /// <summary>
    /// Published when the last open window has closed.
    /// </summary>
    public class AllWindowsClosed
    {
    }
}
