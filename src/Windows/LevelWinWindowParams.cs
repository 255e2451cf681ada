/*
 * Carries the battle result that LevelWinWindow reads for its rate-app check.
 */
using Public;
using Core;

namespace Windows
{
	public class LevelWinWindowParams : BaseWindowParams
	{
		public EndBattleResult Result;

		public LevelWinWindowParams(EndBattleResult result)
		{
			Result = result;
		}
	}
}
