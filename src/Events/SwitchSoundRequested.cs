namespace Events
{
    /// <summary>
    /// Asks to toggle the sound; the event carries no value.
    /// </summary>
    public class SwitchSoundRequested
    {
    }
}
