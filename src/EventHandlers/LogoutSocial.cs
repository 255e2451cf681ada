/*
 * Handles a social logout request by calling the social controller's Logout directly, without
 * reading anything from the event message.
 */
namespace EventHandlers
{
    public class LogoutSocial : IEventHandler<Events.SocialLogoutRequested>
    {
        private readonly ISocialController _socialController;

        public LogoutSocial(ISocialController socialController)
        {
            _socialController = socialController;
        }

        public void Handle(Events.SocialLogoutRequested eventMessage)
        {
            _socialController.Logout();
        }
    }
}
