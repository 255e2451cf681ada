/*
 * Routes a request for the invite window by connection and login state. With no network it opens
 * the no-connection window. When the user is not logged in, it opens the authorization window
 * instead. Otherwise it publishes an event asking for the invite-friends window.
 */
using Events;
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class OpenInviteWindow : IEventHandler<RequestInviteWindow>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;
        public OpenInviteWindow(IWindowsController windowsController, ISocialController socialController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
        }

        public void Handle(RequestInviteWindow eventMessage)
        {
            // The reachability check comes first, so a user who is offline never reaches the login
            // check.
            if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
            }
            else
            {
                if(!_socialController.IsLogined())
                {
                    // The reason tag tells the authorization window that the map's invite flow
                    // opened it.
                    _windowsController.OpenWindow(WindowType.Authorization, new AuthorizationWindowParams(null, AuthWindowCallReason.InviteFriendsFromMap));
                }
                else
                {
                    // This publishes an event instead of opening the window directly, so whatever
                    // handles InviteFriendsWindowRequested decides how the window opens.
                    EventPublisher.Publish(new InviteFriendsWindowRequested(null, InviteFriendsCallReason.Click));
                }
            }

        }
    }
}
