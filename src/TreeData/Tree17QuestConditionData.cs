/*
 * Saved form of one quest condition: its quest type, target Task and progress Done, built from a
 * (type, QuestData) pair and turned back into one by Load.
 */
using System.Collections.Generic;
using Tree;

namespace TreeData
{
	public class Tree17QuestConditionData : IPlayerPrefsData, ITree17QuestConditionData
	{
		public Tree17QuestConditionData() {}
		
		public Tree17QuestConditionData(KeyValuePair<TreeQuestType, QuestData> condition)
		{
			Quest = condition.Key;
			Task = condition.Value.Task;
			Done = condition.Value.Done;
		}
				
		
		[BundleVersion(37)] public TreeQuestType Quest;
		
		[BundleVersion(37)] public int Task;
		
		public int _done;
		
		[BundleVersion(37)]
		public int Done
		{
			get { return _done; }
			set
			{
				// Done is capped at Task, so Task 5 and value 7 store 5; Task must be set first,
				// as the constructor does.
				if(value > Task) _done = Task;
				else _done = value;
			} 
		}

		
		public KeyValuePair<TreeQuestType, QuestData> Load()
		{
			var data = new QuestData(Task, Done);
			return new KeyValuePair<TreeQuestType, QuestData>(Quest, data);
		}
	}
}
