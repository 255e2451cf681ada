/*
 * Opens the postcards window when the map's postcards button is clicked. The event is not read,
 * and the window is opened without any parameters.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenPostcardsWindow : IEventHandler<PostcardsButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenPostcardsWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(PostcardsButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Postcards);
        }
    }
}
