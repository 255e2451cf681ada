/*
 * What triggered the auth window, with unknown as the last member.
 */
namespace Windows
{
	public enum AuthWindowCallReason
	{
		PlayButton,
		InviteFriendsFromMap,
		WinGame,
		AppTask,
		BuyLivesAskFriend,
		PostcardWindow,
		OpenBagWindow,
		TreePost,
		unknown
	}
}
