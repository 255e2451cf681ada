/*
 * Parameters for InviteWindow: a callback on close and the reason used in analytics calls.
 */
using System;

namespace Windows
{
	public class InviteWindowParams : BaseWindowParams
	{
		public Action Callback;
		public InviteFriendsCallReason CallReason;

		public InviteWindowParams(Action callback, InviteFriendsCallReason callReason)
		{
			Callback = callback;
			CallReason = callReason;
		}
	}
}
