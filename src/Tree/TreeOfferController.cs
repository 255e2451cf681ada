/*
 * Defines quests that reward a tree decoration and generates new ones from a fixed template table.
 * GenerateNew draws template indices at random without repeating within a pass. It rejects
 * templates whose timer class does not match forTimer, those with viral conditions when virals are
 * accessible, and, on the first pass only, those with restricted conditions. A pass that tries
 * every template without a match starts another pass without the restricted check. The accepted
 * template is copied, its digit-encoded counts, placeholder condition and placeholder reward are
 * resolved, and progress the player already has or can no longer reach is filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TreeData;
using UnityEngine;

namespace Tree
{
	[Serializable]
	public class TreeQuest
	{
		#region Fields

		/// <summary>
		/// GenerateNew rejects templates that contain these types whenever virals_accessible is
		/// true.
		/// </summary>
		public static List<TreeQuestType> virals = new List<TreeQuestType>() { TreeQuestType.Invites, TreeQuestType.SendLives };

		#endregion

		#region Properties

		public TreeDecorKind Reward { get; private set; }
		public Dictionary<TreeQuestType, QuestData> Conditions { get; private set; }
		public int Hours { get; private set; }

		#endregion

		#region Constructor / copy-construct

		public TreeQuest(TreeDecorKind reward, Dictionary<TreeQuestType, int> conditions, int hours = 0)
		{
			Reward = reward;
			Conditions = new Dictionary<TreeQuestType, QuestData>();
			// Each raw count becomes a QuestData with nothing done.
			foreach (var condition in conditions)
				Conditions.Add(condition.Key, new QuestData(condition.Value));
			Hours = hours;
		}

		/// <summary>
		/// Copies the conditions into new QuestData objects that keep only Task, so Done restarts
		/// at 0.
		/// </summary>
		protected TreeQuest(TreeQuest quest)
		{
			Reward = quest.Reward;
			Conditions = new Dictionary<TreeQuestType, QuestData>();
			foreach (var condition in quest.Conditions)
				Conditions.Add(condition.Key, new QuestData(condition.Value.Task));
			Hours = quest.Hours;
		}

		/// <summary>
		/// The dictionary is copied but its QuestData objects are shared with dataLoaded; startTime
		/// is not stored here, only by TreeQuestWithTimer.
		/// </summary>
		public TreeQuest(TreeDecorKind reward, Dictionary<TreeQuestType, QuestData> dataLoaded, int hours, DateTime startTime = default(DateTime))
		{
			Reward = reward;
			Conditions = new Dictionary<TreeQuestType, QuestData>(dataLoaded);
			Hours = hours;
		}

		#endregion

		#region Public
		#region Generate / Finish

		public static TreeQuest GenerateNew(List<TreeQuestType> restrictedConditions, bool forTimer = false)
		{
			// Stays true when there is no SocialController and for any network type other than the
			// two checked below.
			var virals_accessible = true;

			if (SocialController.Instance != null)
			{
				var social_type = SocialController.Instance.GetCurrentType();
				if (social_type == SocialNetworkType.VK || social_type == SocialNetworkType.FB)
					virals_accessible = false;
			}

			// This changes the caller's list: the viral types remain in restrictedConditions after
			// the call.
			foreach (var viral in virals)
			if (virals_accessible && !restrictedConditions.Contains(viral))
				restrictedConditions.Add(viral);

			var generated_indices = new List<int>();
			var indexRandom = 0;
			var result = (TreeQuest)null;
			var first = true;

			while (true)
			{
				var templates = QuestTemplates.Templates;
				indexRandom = UnityEngine.Random.Range(0, templates.Length);

				if (!generated_indices.Contains(indexRandom))
				{
					generated_indices.Add(indexRandom);

					var current = templates[indexRandom];

					// Templates with Hours > 0 are only for timer quests, and those with Hours 0
					// are only for untimed ones.
					if (current.Hours > 0 && !forTimer ||
						current.Hours == 0 && forTimer)
					{
						current = null;
					}
					else
					{
						foreach (var viral in virals)
						{
							// Runs on every pass, unlike the restricted check below.
							if (virals_accessible)
								if (current.Conditions.ContainsKey(viral))
								{
									current = null;
									break;
								}
						}

						if (current != null)
						if (first)
						{
							foreach (var restricted in restrictedConditions)
								if (current.Conditions.ContainsKey(restricted))
								{
									current = null;
									break;
								}
						}
					}

					// Draws again until every index has been tried once in this pass.
					if (current == null && generated_indices.Count < QuestTemplates.Templates.Length)
						continue;

					if (current == null)
					{
						// The whole table was tried without a match, so the record is cleared and
						// later passes skip the restricted check.
						generated_indices = new List<int>();
						first = false;
					}

					if ((current != null) || (generated_indices.Count >= QuestTemplates.Templates.Length))
					{
						if (current != null)
						{
							// A copy of the template, so the edits below leave Templates as they are.
							current = new TreeQuest(current);
							var copy_conditions = current.Conditions;
							var keys = new List<TreeQuestType>(copy_conditions.Keys);

							foreach (var key in keys)
							{
								// A negative Task lists alternative counts as its decimal digits,
								// so -246 offers 2, 4 or 6. Timed quests pick a digit at random
								// and untimed ones take the first, so -246 on an untimed template
								// gives 2.
								if (copy_conditions[key].Task < 0)
								{
									var values = -copy_conditions[key].Task;

									string tasks = values.ToString();
									var chosenIndex = 0;
									if (current.Hours > 0)
										chosenIndex = UnityEngine.Random.Range(0, tasks.Length);

									var chosen = int.Parse(tasks[chosenIndex].ToString());

									copy_conditions[key] = new QuestData(chosen, copy_conditions[key].Done);
								}
							}

							if (copy_conditions.ContainsKey(TreeQuestType.RndTiles))
							{
								// RndTiles is a placeholder, replaced by a random TreeQuestType
								// with a value from 10 to 15 (9 + 0..5 + 1) that keeps the same
								// QuestData.
								var newKey = (TreeQuestType)(9 + UnityEngine.Random.Range(0, 6) + 1);
								copy_conditions.Add(newKey, copy_conditions[TreeQuestType.RndTiles]);
								copy_conditions.Remove(TreeQuestType.RndTiles);
							}

							// toys_count as a reward means "any quest toy": a random kind is
							// chosen from QuestOnlyToys.
							if (current.Reward == TreeDecorKind.toys_count)
							{
								var onlyToysList = TreeDecorDataView.Instance.QuestOnlyToys;
								var decorableKindList = new List<TreeDecorKind>();

								foreach (var toy in onlyToysList)
									decorableKindList.Add(toy.Kind);

								// An empty QuestOnlyToys list makes this index out of range.
								current.Reward = decorableKindList[UnityEngine.Random.Range(0, decorableKindList.Count)];
							}

							// Copying again resets every Done to 0 before progress is filled in
							// below.
							result = new TreeQuest(current);

							if (result.Conditions.ContainsKey(TreeQuestType.ToysOnTree))
							{
								var controller = Tree17DataController.Instance;

								if (controller != null)
								{
									// Toys already on the tree count as progress. Done is capped
									// at Task, so 14 toys against a task of 10 gives Done 10.
									var toysOnTree = controller.LoadTreeDecorations().Count(d => d.Type == TreeDecorType.Toy);
									var task = result.Conditions[TreeQuestType.ToysOnTree];
									result.Conditions[TreeQuestType.ToysOnTree] = new QuestData(task.Task, toysOnTree);
								}
							}

							result.CheckTasks();
						}

						else Debug.LogException(new Exception("GenerateNew: can't generate a thing."));
						break;
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Only FinishSeason and Levels are checked; for each, the part of the task the player can
		/// no longer reach is counted as already done.
		/// </summary>
		public void CheckTasks()
		{
			CheckTaskAmountAvailable(this, TreeQuestType.FinishSeason);
			CheckTaskAmountAvailable(this, TreeQuestType.Levels);
		}

		/// <summary>
		/// amount is how much of the task can still be reached; when it is less than task, Done
		/// becomes task - amount.
		/// </summary>
		private static void CheckTaskAmountAvailable(TreeQuest questToCheck, TreeQuestType type)
		{
			if (!questToCheck.Conditions.ContainsKey(type))
				return;

			var task = questToCheck.Conditions[type].Task;
			var amount = task;

			switch (type)
			{
				case TreeQuestType.FinishSeason:
					amount = 0;
					// Counts up from 0 and stops at the first opened season, counting down from
					// 52, so amount is the number of unopened seasons from 52 downward, capped at
					// task. For a task of 1, an opened season 52 gives amount 0 and Done 1.
					for (; amount < task; amount++)
						if (UserDataHolder.IsSeasonOpened(52 - amount))
							break;
					break;
				case TreeQuestType.Levels:
					var data = UserDataHolder.GetOpenedLevel();
					// Counts the levels left after the opened one. With 10 seasons of 20 levels
					// and opened season 9, level 18, amount is (10 - 9) * 20 - 18 = 2, so a task
					// of 5 gets Done 3.
					amount = (Constants.MAX_SEASON_COUNT - data.OpenedSeason) * Constants.MAX_LEVEL_IN_SEASON - data.OpenedLevel;
					break;
				default:
					Debug.LogException(new Exception("TreeQuest.GenerateNew.CheckIfAnyLeft: \"" + type + "\" is not implemented"));
					break;
			}

			if (amount < task)
				questToCheck.Conditions[type] = new QuestData(task, task - amount);
		}

		/// <summary>
		/// Overwrites this quest from another; the dictionary is copied but the QuestData objects
		/// are shared.
		/// </summary>
		public void Load(TreeQuest quest)
		{
			Reward = quest.Reward;
			Conditions = new Dictionary<TreeQuestType, QuestData>(quest.Conditions);
			Hours = quest.Hours;
		}

		#endregion
		#endregion
	}

	/// <summary>
	/// Holds a target count and progress. Done's setter caps it at Task but sets no lower bound,
	/// and both values change only by replacing the object.
	/// </summary>
	public class QuestData
	{
		private int _done;

		public QuestData(int task, int done = 0)
		{
			Task = task;
			Done = done;
		}

		public int Task { get; private set; }

		public int Done
		{
			get { return _done; }
			private set
			{
				if (value > Task)
					_done = Task;
				else
					_done = value;
			}
		}
	}

#region QUEST TEMPLATES

	public static class QuestTemplates
	{
		#region Template Storage
		/// <summary>
		/// GenerateNew copies entries before editing them, so this table stays unchanged. Reward
		/// toys_count, condition RndTiles and negative counts are placeholders resolved there, and
		/// a nonzero hours argument marks a template for timer quests.
		/// </summary>
		public static TreeQuest[] Templates =
		{
			// 0
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Invites, 2 },
			  { TreeQuestType.Levels, 3 }
			}, 2),
		// 1
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Postcards, 1 },
			  { TreeQuestType.Levels, 2 }
			}, 1),
		// 2
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Invites, 3 },
			  { TreeQuestType.Levels, 5 }
			}, 7),
		// 3
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Levels, 5 }
			}, 5),
		// 4
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Postcards, 1 },
			  { TreeQuestType.Levels, 4 },
			  { TreeQuestType.SendLives, 5}
			}, 5),
		// 5
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>
			{
			  { TreeQuestType.Invites, 2 },
			  { TreeQuestType.Levels, 5 }
			}, 6),
		// 6
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.ToysOnTree, 10 },
			  { TreeQuestType.SendLives, 4 }
			}, 9),
		// 7
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.FinishSeason, 1 },
			  { TreeQuestType.Invites, 3 }
			}, 7),
		// 8
			new TreeQuest(TreeDecorKind.toy_39, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Postcards, 1 },
			  { TreeQuestType.Levels, 7 },
			  { TreeQuestType.SendLives, 10 }
			}, 7),
		// 9
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Invites, 4 },
			  { TreeQuestType.ToysOnTree, 15 }
			}, 9),
		// 10
			new TreeQuest(TreeDecorKind.toy_39, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Petards, 500 }
			}),
		// 11
			new TreeQuest(TreeDecorKind.toy_39, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Diamonds, 40 }
			}),
		// 12
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.RndTiles, 100 }
			}),
		// 13
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.RndTiles, 500 }
			}),
		// 14
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Birds, 10 }
			}),
		// 15
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Birds, 25 }
			}),
		// 16
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.TilesAny, 1000}
			}),
		// 17
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.TilesAny, 5000}
			}),
		// 18
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.Invites, -246 }
			}),
		// 19
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.Levels, -369 }
			}),
		// 20
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.FinishSeason, 1 }
			}),
		// 21
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.Postcards, 1 }
			}),
		// 22
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.SendLives, -135 }
			}),
		// 23
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.Invites, -123 }
			}),
		// 24
			new TreeQuest(TreeDecorKind.toy_39, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Yeti, 25 }
			}),
		// 25
			new TreeQuest(TreeDecorKind.toy_39, new Dictionary<TreeQuestType, int>()
			{
			  { TreeQuestType.Chiefs, 25 }
			}),
		// 26
			new TreeQuest(TreeDecorKind.toys_count, new Dictionary<TreeQuestType, int>()
			{
				{ TreeQuestType.Diamonds, 50}
			}),
		};
		#endregion
	}

#endregion

#region Timer

	[Serializable]
	public class TreeQuestWithTimer : TreeQuest
	{
		/// <summary>
		/// The base quest's Conditions go through the loading constructor, so progress carries over
		/// in shared QuestData objects; StartTime is kept here because the base constructor ignores
		/// it.
		/// </summary>
		public TreeQuestWithTimer(TreeQuest @base, DateTime startTime) : base(@base.Reward, @base.Conditions, @base.Hours, startTime)
		{
			StartTime = startTime;
		}

		public DateTime StartTime { get; private set; }
	}

#endregion
}
