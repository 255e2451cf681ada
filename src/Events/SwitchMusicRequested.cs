namespace Events
{
    /// <summary>
    /// Asks to toggle the music; the event carries no value.
    /// </summary>
    public class SwitchMusicRequested
    {
    }
}
