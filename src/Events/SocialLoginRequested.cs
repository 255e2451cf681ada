namespace Events
{
    /// <summary>
    /// Asks to log in to the given social network.
    /// </summary>
    public class SocialLoginRequested
    {
        public SocialNetworkType SocialType { get; private set; }

        public SocialLoginRequested(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
    }
}
