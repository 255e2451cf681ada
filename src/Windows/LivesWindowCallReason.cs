/*
 * Lives window reasons: a lives button click, a game restart, or a game start.
 */
namespace Windows
{
	public enum LivesWindowCallReason
	{
		LivesButtonClick,
		RestartGame,
		StartGame
	}
}
