/*
 * Opens the settings window with no parameters on every settings button click; unlike the exit
 * handler, it does not check whether input control is available.
 */
using Windows;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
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
            _windowsController.OpenWindow(WindowType.Settings, null);
        }
    }
}
