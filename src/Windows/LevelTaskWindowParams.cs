using System;

namespace Windows
{
	/// <summary>
	/// Optional callback run after the task window closes.
	/// </summary>
	public class LevelTaskWindowParams : BaseWindowParams
	{
		public Action Callback;
		
		public LevelTaskWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
