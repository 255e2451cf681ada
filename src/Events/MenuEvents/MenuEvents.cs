namespace Events.MenuEvents
{
    /// <summary>
    /// Settings button clicked.
    /// </summary>
    public class SettingsButtonClicked
    {
    }

    /// <summary>
    /// Play button clicked.
    /// </summary>
    public class PlayButtonClicked
    {
    }

    /// <summary>
    /// Quit button clicked.
    /// </summary>
    public class QuitButtonClicked
    {
    }
}
