namespace Events
{
    /// <summary>
    /// Lives button clicked.
    /// </summary>
    public class LivesButtonClicked
    {
    }
}
