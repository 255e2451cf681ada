/*
 * Opens the quest window when the map's quest button is clicked. No window parameters are passed,
 * and the event's contents are ignored.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenQuestWindow : IEventHandler<QuestButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenQuestWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(QuestButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Quest);
        }
    }
}
