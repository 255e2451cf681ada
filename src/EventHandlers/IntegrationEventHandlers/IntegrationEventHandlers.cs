namespace EventHandlers.IntegrationEventHandlers
{
    /// <summary>
    /// Hands a new VK adapter to the requester. The adapter is injected per handler, so each
    /// request gets a fresh one.
    /// </summary>
    public class GetVkAdapter : IEventHandler<Events.IntegrationEvents.VkRequested>
    {
        private readonly BaseSocialAdapter _adapter;

        public GetVkAdapter(BaseSocialAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Handle(Events.IntegrationEvents.VkRequested eventMessage)
        {
            eventMessage.Callback(_adapter);
        }
    }

    /// <summary>
    /// Hands a new Facebook adapter to the requester.
    /// </summary>
    public class GetFbAdapter : IEventHandler<Events.IntegrationEvents.FbRequested>
    {
        private readonly BaseSocialAdapter _adapter;

        public GetFbAdapter(BaseSocialAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Handle(Events.IntegrationEvents.FbRequested eventMessage)
        {
            eventMessage.Callback(_adapter);
        }
    }

    /// <summary>
    /// Hands a new OK adapter to the requester.
    /// </summary>
    public class GetOkAdapter : IEventHandler<Events.IntegrationEvents.OkRequested>
    {
        private readonly BaseSocialAdapter _adapter;

        public GetOkAdapter(BaseSocialAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Handle(Events.IntegrationEvents.OkRequested eventMessage)
        {
            eventMessage.Callback(_adapter);
        }
    }
}
