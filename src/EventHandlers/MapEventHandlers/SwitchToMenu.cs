/*
 * Leaves the map for the menu. Each exit button event loads the Menu scene through the scenes
 * controller, and nothing is read from the event.
 */
using Events.MapEvents;

namespace EventHandlers.MapEventHandlers
{
    public class SwitchToMenu : IEventHandler<ExitButtonClicked>
    {
        private readonly IScenesController _scenesController;

        public SwitchToMenu(IScenesController scenesController)
        {
            _scenesController = scenesController;
        }

        /// <summary>
        /// The menu scene takes no parameters.
        /// </summary>
        public void Handle(ExitButtonClicked eventMessage)
        {
            _scenesController.LoadScene(SceneId.Menu);
        }
    }
}
