/*
 * Opening data for SelectFriendsWindow: its flavour, a callback run on close, and the reason it
 * was opened.
 */
using System;

namespace Windows
{
    public class SelectFriendsWindowParams : BaseWindowParams
    {
        public SelectFriendsWindowType WindowType;
        public Action Callback;
        public LivesWindowCallReason LivesWindowCallReason;
        public InviteFriendsCallReason InviteFriendsCallReason;

        /// <summary>
        /// Used for life requests; InviteFriendsCallReason keeps its enum default value.
        /// </summary>
        public SelectFriendsWindowParams(SelectFriendsWindowType windowType,
                                        Action callback, LivesWindowCallReason callReason)
        {
            WindowType = windowType;
            Callback = callback;
            LivesWindowCallReason = callReason;
        }

        /// <summary>
        /// Used for invites; LivesWindowCallReason keeps its enum default value.
        /// </summary>
        public SelectFriendsWindowParams(SelectFriendsWindowType windowType,
                                        Action callback, InviteFriendsCallReason callReason)
        {
            WindowType = windowType;
            Callback = callback;
            InviteFriendsCallReason = callReason;
        }
    }
}
