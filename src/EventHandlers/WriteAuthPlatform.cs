namespace EventHandlers
{
    /// <summary>
    /// Writes the social network the player is logged in with into the analytics event; "" when
    /// there is none.
    /// </summary>
    public class WriteAuthPlatform : IEventHandler<Events.WriteAuthPlatformRequested>
    {
        private readonly ISocialController _socialController;

        public WriteAuthPlatform(ISocialController socialController)
        {
            _socialController = socialController;
        }

        public void Handle(Events.WriteAuthPlatformRequested eventMessage)
        {
            eventMessage.AnalyticsEvent.auth_platform =
                AnalyticsController.Instance.GetNameForSocial(_socialController.GetCurrentType());
        }
    }
}
