/*
 * Contracts for tree, store, quest and tutorial data. ITree17Data joins the store, own-tree, quest
 * and tree interfaces and adds tutorial checks, and ITree17DataController extends it with
 * WriteData and flags for whether quests have started and the gift was taken. Quest progress and
 * decor additions go through small item interfaces that the larger ones inherit.
 */
using System.Collections.Generic;
using Tree;
using UnityEngine;

namespace TreeData
{	
	public interface ITree17Data : ITree17StoreData, ITree17OwnTreeData, ITree17QuestsData, ITree17TreeData
	{
		/// <summary>
		/// Tutorial state is tracked per pair of tutor type and scene, so one tutorial can be
		/// passed in one scene and not in another.
		/// </summary>
		bool IsTutorPassed(TutorType tutor, SceneId scene);
		bool PassTutor(TutorType tutor, SceneId scene);
	}

	public interface ITree17DataController : ITree17Data
	{
		void WriteData();

		bool AreQuestsStarted();
		void ReportQuestsStarted();

		bool IsGiftTaken();
		void ReportGiftTaken();
	}

	public interface ITree17StoreData : ITree17StoreItemData
	{
		List<Tree17StoreItemData> GetAllStoredItems();
	}

	public interface ITree17StoreItemData
	{
		/// <summary>
		/// count defaults to 1, and reason records how the decor was gained.
		/// </summary>
		void AddDecor(TreeDecorKind kind, Tree17StoreItemAddReason reason, int count=1);
	}

	/// <summary>
	/// The player's own tree: the same members as ITree17TreeData.
	/// </summary>
	public interface ITree17OwnTreeData : ITree17TreeData
	{
	}

	public interface ITree17TreeData
	{
		List<Tree17TreeItemData> LoadTreeDecorations();
		/// <summary>
		/// Takes the whole list of decorations at once, and LoadTreeDecorations reads it back.
		/// </summary>
		void SetTreeDecoration(List<Tree17TreeItemData> items );
	}

	//меняется содержимое елки
	public interface ITree17TreeItemData
	{
		void Move(Vector2 coords);
	}

	public interface ITree17QuestsData : ITree17QuestCommonItemData
	{
		/// <summary>
		/// Saves the timed quest and the usual quests together, while LoadTimed and LoadUsual read
		/// them back separately.
		/// </summary>
		void SaveQuests(TreeQuestWithTimer timed, TreeQuest[] quests);

		TreeQuestWithTimer LoadTimed();
		TreeQuest[] LoadUsual();

		bool isAnyQuestsCompleted();
		void OkQuestsCheck();
	}

    public interface ITree17QuestItemData : ITree17QuestCommonItemData
    {
        TreeQuest Load();
        bool IsCompleted();
    }

    public interface ITree17QuestWithTimerItemData : ITree17QuestCommonItemData
    {
        TreeQuestWithTimer Load();
    }

    public interface ITree17QuestCommonItemData
    {
        /// <summary>
        /// done defaults to one step of progress for the given quest type.
        /// </summary>
        void QuestProgress(TreeQuestType quest, int done = 1);
    }

	public interface ITree17QuestConditionData
	{
		KeyValuePair<TreeQuestType, QuestData> Load();
	}
}
