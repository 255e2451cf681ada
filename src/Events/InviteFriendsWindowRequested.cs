using System;

namespace Events
{
    /// <summary>
    /// Asks for the invite window. Both parameters are optional, so a caller may name only the
    /// reason; the reason then defaults to Popup.
    /// </summary>
    public class InviteFriendsWindowRequested
    {
        public Action Callback { get; private set; }
        public InviteFriendsCallReason Reason { get; private set; }

        public InviteFriendsWindowRequested(Action callback = null, InviteFriendsCallReason reason = InviteFriendsCallReason.Popup)
        {
            Callback = callback;
            Reason = reason;
        }
    }
}
