/*
 * Opens the mail window when the map's mail button is clicked. The handler reads nothing from the
 * event and passes no window parameters.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenMailWindow : IEventHandler<MailButtonCliked>
    {
        private readonly IWindowsController _windowsController;

        public OpenMailWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(MailButtonCliked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Mail);
        }
    }
}
