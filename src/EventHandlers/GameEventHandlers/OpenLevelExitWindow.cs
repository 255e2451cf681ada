/*
 * Opens the level exit window when the exit button is clicked, but only while input control is
 * available. Dependencies arrive through Zenject field injection, so the class has no constructor.
 */
using Windows;
using Events.GameEvents;
using Zenject;

namespace EventHandlers.GameEventHandlers
{
    public class OpenLevelExitWindow : IEventHandler<ExitButtonClicked>
    {
        [Inject]
        private readonly IWindowsController _windowsController;
        [Inject]
        private readonly IScenesController _scenesController;

        [Inject]
        private readonly InputController _inputController;

        public void Handle(ExitButtonClicked eventMessage)
        {
            if (_inputController.IsControlAvailable)
            {
                _windowsController.OpenWindow(WindowType.LevelExit, null);
            }
        }
    }
}
