/*
 * Defeat window reason: reached by losing or by exiting.
 */
namespace Windows
{
	public enum LevelDefeatCallReason
	{
		FromLose,
		FromExit
	}
}
