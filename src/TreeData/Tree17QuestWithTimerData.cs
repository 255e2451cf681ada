/*
 * Adds a start time to a saved quest. The TreeQuest constructor stamps the current UTC time, the
 * TreeQuestWithTimer one copies the quest's own time, and Load wraps the rebuilt quest with it.
 */
using System;
using Tree;

namespace TreeData
{
	public class Tree17QuestWithTimerData : Tree17QuestData, ITree17QuestWithTimerItemData, ITree17QuestCommonItemData
	{
		[BundleVersion(37)]
		private DateTime StartTime = DateTime.MinValue;
		
		public Tree17QuestWithTimerData() : base()
        {}
		
		public Tree17QuestWithTimerData(TreeQuest quest) : base(quest)
		{
			Hours = quest.Hours;
			StartTime = DateTime.UtcNow;
		}
		
		public Tree17QuestWithTimerData(TreeQuestWithTimer timed) : base(timed)
		{
			if (timed != null)
			{
				Hours = timed.Hours;
                StartTime = timed.StartTime;
			}
		}
		
		/// <summary>
		/// Hides the base Load, so a caller holding this as Tree17QuestData gets a quest without
		/// the timer.
		/// </summary>
		public new TreeQuestWithTimer Load()
		{
			var quest = base.Load();
            
			return new TreeQuestWithTimer(quest, StartTime);
		}
	}
}
