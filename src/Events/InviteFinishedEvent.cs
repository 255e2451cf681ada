namespace Events
{
    /// <summary>
    /// Carries the outcome of an invite and the invite that was sent.
    /// </summary>
    public class InviteFinishedEvent
    {
        public bool IsSuccess { get; private set; }
        public InviteData InviteData { get; private set; }

        public InviteFinishedEvent(bool isSuccess, InviteData inviteData)
        {
            IsSuccess = isSuccess;
            InviteData = inviteData;
        }
    }
}
