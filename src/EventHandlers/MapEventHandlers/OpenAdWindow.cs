/*
 * Opens the ad window when the map's ad button is clicked. The event's contents are not read, and
 * no window parameters are passed.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenAdWindow : IEventHandler<AdButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenAdWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(AdButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Ad);
        }
    }
}
