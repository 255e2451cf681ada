namespace Events.IntegrationEvents
{
    /// <summary>
    /// Asks for the VK adapter; the handler passes it to Callback.
    /// </summary>
    public class VkRequested
    {
        public VkRequested(SocialCreateCallback callback)
        {
            Callback = callback;
        }

        public SocialCreateCallback Callback { get; private set; }
    }

    /// <summary>
    /// Asks for the Facebook adapter; the handler passes it to Callback.
    /// </summary>
    public class FbRequested
    {
        public FbRequested(SocialCreateCallback callback)
        {
            Callback = callback;
        }

        public SocialCreateCallback Callback { get; private set; }
    }

    /// <summary>
    /// Asks for the OK adapter; the handler passes it to Callback.
    /// </summary>
    public class OkRequested
    {
        public OkRequested(SocialCreateCallback callback)
        {
            Callback = callback;
        }

        public SocialCreateCallback Callback { get; private set; }
    }
}
