/*
 * Parameters for LevelDefeatWindow, storing only why the level was lost.
 */
using System.Collections.Generic;

namespace Windows
{
	public class LevelDefeatWindowParams : BaseWindowParams
	{
		public LevelDefeatCallReason CallReason;

		public LevelDefeatWindowParams(LevelDefeatCallReason callReason, List<LevelTarget> Targets = null)
		{
			CallReason = callReason;
		}
	}
}
