/*
 * Opens the offer wall window whenever a RequestOfferWallWindow event arrives, with no parameters
 * and no checks on user or network state.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenOfferWallWindow : IEventHandler<RequestOfferWallWindow>
    {
        private readonly IWindowsController _windowsController;
        public OpenOfferWallWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(RequestOfferWallWindow eventMessage)
        {
            _windowsController.OpenWindow(WindowType.OfferWall);
        }
    }
}
