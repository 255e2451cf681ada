/*
 * Wraps the stored Tree17Data held by a PlayerPrefs data holder. It adds saving, reward queueing
 * and analytics on top of the data calls. Initialize subscribes the four tree quest handlers and
 * Dispose removes them, so quest events are handled only between those calls. Most changing
 * methods write the data right away. QuestProgress does not, so callers must call WriteData
 * afterwards, as the quest handlers do.
 */
using System;
using System.Collections.Generic;
using Tree;
using Zenject;

namespace TreeData
{
	public class Tree17DataController : ITree17DataController, IInitializable, IDisposable, ITree17Data, ITree17StoreData, ITree17OwnTreeData, ITree17QuestsData, ITree17StoreItemData, ITree17TreeData, ITree17QuestCommonItemData
	{
		/// <summary>
		/// Set in the constructor, so it points to the most recently constructed controller.
		/// </summary>
		public static Tree17DataController Instance { get; private set; }
		private readonly PlayerPrefsDataHolder<Tree17Data> _dataHolder;

		private readonly IRewardsController _rewardsController;
		private readonly IAnalyticsController _analyticsController;

		public Tree17DataController
		(
			PlayerPrefsDataHolder<Tree17Data> dataHolder,
			IRewardsController rewardsController,
			IAnalyticsController analyticsController
		)
		{
			Instance = this;
			_dataHolder = dataHolder;
			_rewardsController = rewardsController;
			_analyticsController = analyticsController;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.TreeQuests.TreeQuestsHandler>();
			EventSubscriptions.Add <EventHandlers.TreeQuests.TreeItemsQuestsHandler> ();
			EventSubscriptions.Add<EventHandlers.Tree.TreeQuestClaimHandler>();
			EventSubscriptions.Add<EventHandlers.Tree.OkQuestsCheckHandler>();
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<EventHandlers.TreeQuests.TreeQuestsHandler>();
			EventSubscriptions.Remove<EventHandlers.TreeQuests.TreeItemsQuestsHandler>();
			EventSubscriptions.Remove<EventHandlers.Tree.TreeQuestClaimHandler>();
			EventSubscriptions.Remove<EventHandlers.Tree.OkQuestsCheckHandler>();
		}

		/// <inheritdoc/>
		public void WriteData()
		{
			_dataHolder.WriteData();
		}

		#region ITree17StoreData
		/// <inheritdoc/>
		public void AddDecor(TreeDecorKind kind, Tree17StoreItemAddReason reason, int count = 1)
		{
			_dataHolder.Data.AddDecor(kind, reason, count);
			WriteData();

			// Every reason except ShopBuyMoney queues a TreeToyID reward with the kind's numeric
			// value, once per call whatever the count.
			if(reason != Tree17StoreItemAddReason.ShopBuyMoney)
			{
				_rewardsController.AddRewardToQueue(RewardType.TreeToyID, (int)kind);
			}

			// Analytics is called once per unit, so count 3 gives 3 calls, while a count of 0 or
			// below gives none.
			for(int i = 0; i < count; ++i)
			{
				_analyticsController.TreeDecorGained(kind, reason);
			}
		}
		#endregion

		#region ITree17OwnTreeData
		/// <inheritdoc/>
		public List<Tree17TreeItemData> LoadTreeDecorations()
		{
			return _dataHolder.Data.LoadTreeDecorations();
		}

		/// <inheritdoc/>
		public void SetTreeDecoration(List<Tree17TreeItemData> items)
		{
			_dataHolder.Data.SetTreeDecoration(items);
			WriteData();
		}
		#endregion

		#region ITree17StoreItemData
		/// <inheritdoc/>
		public List<Tree17StoreItemData> GetAllStoredItems()
		{
			return  _dataHolder.Data.GetAllStoredItems();
		}
		#endregion

		#region ITree17TutorialData
		/// <inheritdoc/>
		public bool IsTutorPassed(TutorType tutor, SceneId scene)
		{
			// Analytics is told only about tutors not yet passed, with false; passed tutors report
			// nothing here.
			bool result = _dataHolder.Data.IsTutorPassed(tutor, scene);

			if(!result)
			{
				_analyticsController.TreeTutor(tutor, result, scene);
			}

			return result;
		}

		/// <inheritdoc/>
		public bool PassTutor(TutorType tutor, SceneId scene)
		{
			bool result = _dataHolder.Data.PassTutor(tutor, scene);
			WriteData();
			// Reports true even when the tutor had already been passed; the return value still
			// tells which case happened.
			_analyticsController.TreeTutor(tutor, true, scene);
			return result;
		}
		#endregion

		#region ITree17QuestsData
		/// <inheritdoc/>
		public void SaveQuests(TreeQuestWithTimer timed, TreeQuest[] quests)
		{
			_dataHolder.Data.SaveQuests(timed, quests);
			WriteData();
		}

		/// <inheritdoc/>
		public TreeQuestWithTimer LoadTimed()
		{
			TreeQuestWithTimer result = _dataHolder.Data.LoadTimed();
			// Saves only when loading had to generate a new timed quest, so plain loads of
			// existing quests cause no write.
			if(_dataHolder.Data.QuestsData.timedWasGenerated)
			{
				WriteData();
			}
			return result;
		}

		/// <inheritdoc/>
		public TreeQuest[] LoadUsual()
		{
			TreeQuest[] result = _dataHolder.Data.LoadUsual();
			if(_dataHolder.Data.QuestsData.usualWasGenerated)
			{
				WriteData();
			}
			return result;
		}

		/// <inheritdoc/>
		public void QuestProgress(TreeQuestType quest, int done = 1)
		{
			// Changes only the in-memory data; nothing is saved until WriteData is called.
			_dataHolder.Data.QuestProgress(quest, done);
		}

		/// <inheritdoc/>
		public bool isAnyQuestsCompleted()
		{
			return _dataHolder.Data.isAnyQuestsCompleted();
		}

		public bool AreQuestsStarted()
		{
			return _dataHolder.Data.QuestsData.AreQuestsStarted;
		}

		public void ReportQuestsStarted()
		{
			_dataHolder.Data.QuestsData.AreQuestsStarted = true;
			// Saves the flag through SaveQuests with null timed and usual quests, which calls
			// WriteData afterwards.
			SaveQuests(null, null);
		}

		public bool IsGiftTaken()
		{
			return _dataHolder.Data.QuestsData.IsGiftTaken;
		}

		public void ReportGiftTaken()
		{
			_dataHolder.Data.QuestsData.IsGiftTaken = true;
			WriteData();
		}

		#region ITree17QuestGetRewardData
		public void OkQuestsCheck()
		{
			_dataHolder.Data.OkQuestsCheck();
			WriteData();
		}
		#endregion
		#endregion
	}
}
