/*
 * Opens the settings window when the map's settings button is clicked. Nothing is read from the
 * event.
 */
using Windows;
using Events.MapEvents;

namespace EventHandlers.MapEventHandlers
{
    public class OpenSettingsWindow : IEventHandler<SettingsButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenSettingsWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(SettingsButtonClicked eventMessage)
        {
            // The settings window takes no parameters, so null is passed explicitly in the
            // parameters slot.
            _windowsController.OpenWindow(WindowType.Settings, null);
        }
    }
}
