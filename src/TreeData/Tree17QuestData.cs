/*
 * Saves one quest as its reward decor, its conditions and Hours, and rebuilds a TreeQuest from
 * them. It also advances condition progress and tests completion. CheckTasks raises progress for
 * tasks that can no longer be reached given the opened seasons and levels.
 */
using System.Collections.Generic;
using Tree;
using UnityEngine;

namespace TreeData
{
	public class Tree17QuestData : IPlayerPrefsData, ITree17QuestItemData, ITree17QuestCommonItemData
	{
		public Tree17QuestData()
		{
			Conditions = new List<Tree17QuestConditionData>();
		}
		
		public Tree17QuestData(TreeQuest quest)
		{
			Reward = quest.Reward;
            Conditions = new List<Tree17QuestConditionData>();
			foreach (var condition in quest.Conditions)
			{
				Conditions.Add(new Tree17QuestConditionData(condition));
			}

			Hours = quest.Hours;
		}
		
		[BundleVersion(37)] public TreeDecorKind Reward;
		
		[BundleVersion(37)] public List<Tree17QuestConditionData> Conditions;
		[BundleVersion(37)] public int Hours;

		public TreeQuest Load()
		{
			var conditions = new Dictionary<TreeQuestType, QuestData>();
			foreach (var c in Conditions)
			{
				var pair = c.Load();
				// Dictionary.Add throws if two conditions share a quest type.
				conditions.Add(pair.Key, pair.Value);
			}

			// The rebuilt quest gets a default start time.
			return new TreeQuest(Reward, conditions, Hours, default(System.DateTime));
		}

		public void QuestProgress(TreeQuestType quest, int done = 1)
		{
			foreach(var condition in Conditions)
			{
				if(condition.Quest == quest)
				{
					// ToysOnTree progress is an absolute count and replaces Done; other types
					// accumulate; the Done setter caps both at Task.
					if(quest == TreeQuestType.ToysOnTree)
					{
						condition.Done = done;
					}
					else
					{
						condition.Done += done;
					}
				}
			}
		}

		/// <summary>
		/// A quest with no conditions counts as completed.
		/// </summary>
		public bool IsCompleted()
		{
			foreach (var c in Conditions)
			{
				if (c.Done < c.Task)
					return false;
			}
			return true;
		}
		
		public void CheckTasks()
		{
			CheckTaskAmountAvailable(this, TreeQuestType.FinishSeason);
			CheckTaskAmountAvailable(this, TreeQuestType.Levels);
		}
		
		private static void CheckTaskAmountAvailable(Tree17QuestData questToCheck, TreeQuestType type)
		{
			foreach (Tree17QuestConditionData questCondition in questToCheck.Conditions)
			{
				if (questCondition.Quest != type)
					continue;
				int initialTask = questCondition.Task;
				int actualTask = initialTask;
				switch (type)
				{
					case TreeQuestType.FinishSeason:
						actualTask = 0;
						// Counts unopened seasons from 52 downward, stopping at the first opened
						// one. With Task 3, season 52 unopened and 51 opened, actualTask is 1.
						for (int i = 0; i < initialTask; i++)
						{
							if (UserDataHolder.IsSeasonOpened(52 - i))
								break;
							actualTask++;
						}
						break;
					
					case TreeQuestType.Levels:
						OpenedLevelData position = UserDataHolder.GetOpenedLevel();
						// Levels still to be played: seasons not yet reached times levels per
						// season, minus the opened level.
						actualTask = (Constants.MAX_SEASON_COUNT - position.OpenedSeason) * Constants.MAX_LEVEL_IN_SEASON - position.OpenedLevel;
						break;
					
					default:
						// An unhandled type is logged and keeps actualTask equal to initialTask,
						// so Done is left unchanged.
						Debug.LogException(new System.Exception("TreeQuest.GenerateNew.CheckIfAnyLeft: \"" + type + "\" is not implemented"));
						break;
				}
				// Done is overwritten with the part of the task that cannot be reached; in the
				// season example above it becomes 3 - 1 = 2.
				if (actualTask < initialTask)
					questCondition.Done = initialTask - actualTask;
			}
		}
	}
}
