/*
 * Opens the buy-lives window when the lives button is clicked, and passes the lives-button click
 * as the call reason in the window params.
 */
using Windows;

namespace EventHandlers
{
    public class OpenLivesWindow : IEventHandler<Events.LivesButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenLivesWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(Events.LivesButtonClicked eventMessage)
        {            
            _windowsController.OpenWindow(WindowType.BuyLives, new BuyLivesWindowParams(LivesWindowCallReason.LivesButtonClick));
        }
    }
}
