using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class HandleLevelClick : IEventHandler<LevelClicked>
    {
        private readonly IWindowsController _windowsController;
        private readonly IActionsController _actionsController;

        public HandleLevelClick(IWindowsController windowsController, IActionsController actionsController)
        {
            _windowsController = windowsController;
            _actionsController = actionsController;
        }

        /// <summary>
        /// Level 20 is the season's paywall: a locked season opens the paywall window, an opened one
        /// does nothing. Other levels open the level start window, after an offer when one is due.
        /// </summary>
        public void Handle(LevelClicked eventMessage)
        {
            if (eventMessage.Level == 20)
            {
                if (!UserDataHolder.IsSeasonOpened(eventMessage.Season))
                {
                    _windowsController.OpenWindow(WindowType.Paywall, new PaywallWindowParams(eventMessage.Season, PaywallWindowCallReason.FromMap));
                }
                return;
            }

            // The actions controller also runs the callback when it returns false for an
            // unavailable offer, so the window is opened at most once.
            var isOpened = false;
            System.Action openLevelStart = () =>
            {
                if (isOpened)
                {
                    return;
                }
                isOpened = true;
                _windowsController.OpenWindow(WindowType.LevelStart, new LevelStartWindowParams(eventMessage.Season, eventMessage.Level, LevelType.Normal));
            };

            if (!_actionsController.TryOpenActionWindow(ActionWindowCallReason.LevelClick, openLevelStart))
            {
                openLevelStart();
            }
        }
    }
}
