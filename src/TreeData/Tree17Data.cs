/*
 * Stored tree data: passed tutors, quests, decor store and the player's own tree. Most methods
 * forward to QuestsData, Store or OwnTree. Tutor state is kept here in TutorsPassed. Nothing here
 * saves data; Tree17DataController writes through its data holder after changes.
 */
using System;
using System.Collections.Generic;
using Tree;

namespace TreeData
{
	/// <summary>
	/// Tree17 data.
	/// </summary>
	[BundleVersion(37)]
	public class Tree17Data : IPlayerPrefsData, ITree17Data, ITree17StoreData, ITree17OwnTreeData, ITree17QuestsData, ITree17StoreItemData, ITree17TreeData, ITree17QuestCommonItemData
	{
		/// <summary>
		/// List of passed tutors for tree.
		/// </summary>
		[BundleVersion(37)]
		public List<TutorType> TutorsPassed = new List<TutorType>();

		/// <summary>
		/// All quests data.
		/// </summary>
		[BundleVersion(37)]
		public Tree17QuestsData QuestsData = new Tree17QuestsData();

		/// <summary>
		/// All stores data.
		/// </summary>
		[BundleVersion(37)]
		public Tree17StoreData Store = new Tree17StoreData();

		/// <summary>
		/// Own tree store.
		/// </summary>
		[BundleVersion(37)]
		public Tree17TreeData OwnTree = new Tree17TreeData();

		/// <inheritdoc/>
		public Tree17Data()
		{
		}

		#region ITree17QuestsData
		/// <inheritdoc/>
		public void SaveQuests(TreeQuestWithTimer timed, TreeQuest[] quests)
		{
			QuestsData.SaveQuests(timed, quests);
		}
		#endregion

		#region ITree17StordeData
		/// <inheritdoc/>
		public void AddDecor(TreeDecorKind kind, Tree17StoreItemAddReason reason, int count = 1)
		{
			Store.AddDecor(kind, reason, count);
		}

		/// <inheritdoc/>
		public List<Tree17StoreItemData> GetAllStoredItems()
		{
			return Store.GetAllStoredItems();
		}
		#endregion

		#region ITree17OwnTreeData
		/// <inheritdoc/>
		public List<Tree17TreeItemData> LoadTreeDecorations()
		{
			return OwnTree.LoadTreeDecorations();
		}

		/// <inheritdoc/>
		public void SetTreeDecoration(List<Tree17TreeItemData> items)
		{
			// After replacing the decorations, counts the toys in the new list and reports that
			// number as ToysOnTree progress. For example, 3 toys and 2 garlands give progress 3.
			// Only the toys are counted.
			OwnTree.SetTreeDecoration(items);
			int toys = 0;
			foreach(var item in items)
			{
				if(item.Type == TreeDecorType.Toy)
				{
					++toys;
				}
			}
			QuestProgress(TreeQuestType.ToysOnTree, toys);
		}

		/// <inheritdoc/>
		public bool IsTutorPassed(TutorType tutor, SceneId scene)
		{
			// The scene argument is not used; a tutor counts as passed in every scene once it is
			// in the list.
			return TutorsPassed.Contains(tutor);
		}

		/// <inheritdoc/>
		public bool PassTutor(TutorType tutor, SceneId scene)
		{
			// Returns whether the tutor was already passed before this call: false the first time,
			// when the tutor is added, and true afterwards, with no duplicate entries added.
			bool result = IsTutorPassed(tutor, scene);

			if(!result)
			{
				TutorsPassed.Add(tutor);
			}

			return result;
		}

		/// <inheritdoc/>
		public TreeQuestWithTimer LoadTimed()
		{
			return QuestsData.LoadTimed();
		}

		/// <inheritdoc/>
		public TreeQuest[] LoadUsual()
		{
			return QuestsData.LoadUsual();
		}

		/// <inheritdoc/>
		public void QuestProgress(TreeQuestType quest, int done = 1)
		{
			QuestsData.QuestProgress(quest, done);
		}

		/// <inheritdoc/>
		public bool isAnyQuestsCompleted()
		{
			return QuestsData.isAnyQuestsCompleted();
		}

		/// <inheritdoc/>
		public void OkQuestsCheck()
		{
			QuestsData.OkQuestsCheck();
		}
		#endregion
	}
}
