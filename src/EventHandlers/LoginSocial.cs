/*
 * Handles a social login request. If the device reports no network reachability, it opens the
 * no-connection window and stops. Otherwise it asks the social controller to log in with the
 * requested social type.
 */
using UnityEngine;

namespace EventHandlers
{
    public class LoginSocial : IEventHandler<Events.SocialLoginRequested>
    {
        private readonly ISocialController _socialController;
        private readonly IWindowsController _windowsController;
        private readonly IAnalyticsController _analyticsController;

        public LoginSocial(ISocialController socialController, IWindowsController windowsController, IAnalyticsController analyticsController)
        {
            _socialController = socialController;
            _windowsController = windowsController;
            _analyticsController = analyticsController;
        }

        public void Handle(Events.SocialLoginRequested eventMessage)
        {
            // Reachability only shows whether a network route exists, not whether the login
            // service will answer.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }
            _socialController.Login(eventMessage.SocialType);
        }
    }
}
