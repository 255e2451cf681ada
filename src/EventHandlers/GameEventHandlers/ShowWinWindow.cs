/*
 * Chooses which window opens when a win window is requested. Normal levels open the level win
 * window, with parameters built from the event's end battle result. Every other level type opens
 * the new season window with no parameters.
 */
using Events.GameEvents;
using Windows;

namespace EventHandlers.GameEventHandlers
{
    public class ShowWinWindow : IEventHandler<WinWindowRequested>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;
        private readonly CrossPromoController _crossPromoController;

        public ShowWinWindow(IWindowsController windowsController, ISocialController socialController, CrossPromoController crossPromoController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
            _crossPromoController = crossPromoController;
        }

        public void Handle(WinWindowRequested eventMessage)
        {
            if (eventMessage.LevelType == LevelType.Normal)
            {
                _windowsController.OpenWindow(WindowType.LevelWin, new LevelWinWindowParams(eventMessage.EndBattleResult));
            } else
            {
                _windowsController.OpenWindow(WindowType.NewSeason, null);
            }
        }
    }
}
