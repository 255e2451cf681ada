/*
 * Turns social, level and purchase events into tree quest progress. Each handler calls
 * QuestProgress and then WriteData, because QuestProgress on the data controller does not save by
 * itself. Failed invites, postcards and posts are ignored. A win counts only on first completion,
 * and a PayWall level also counts as finishing the season. Like TreeItemsQuestsHandler, this class
 * also reacts to WinWindowRequested.
 */
using TreeData;
using Events;
using Events.GameEvents;
using Zenject;
using Payment;

namespace EventHandlers.TreeQuests
{
	public class TreeQuestsHandler : IEventHandler<InviteFinishedEvent>, IEventHandler<WinWindowRequested>, IEventHandler<SeasonBoughtEvent>, IEventHandler<PostcardFinishedEvent>, IEventHandler<Events.Tree.TreePostFinishedEvent>, IEventHandler<LivesSentEvent>, IEventHandler<dummyEvent>
	{
		[Inject] private readonly ITree17DataController _dataController;

		public void Handle(InviteFinishedEvent @event)
		{
			if(@event.IsSuccess)
			{
				// Progress equals the number of invited user ids, so inviting 3 users adds 3 to
				// Invites.
				_dataController.QuestProgress(global::Tree.TreeQuestType.Invites, @event.InviteData.UserIds.Length);
				_dataController.WriteData();
			}
		}

		public void Handle(WinWindowRequested @event)
		{
            // Replays of an already won level add nothing and write nothing.
            if (@event.EndBattleResult.IsFirstWin)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Levels, 1);
                // The PayWall branch persists through SeasonPassed, which also writes after
                // recording Levels and FinishSeason, so both paths end with one save of the Levels
                // progress.
                if (@event.LevelType == LevelType.PayWall)
                {
                    SeasonPassed();
                }
                else
                {
                    _dataController.WriteData();
                }
            }
		}

        public void Handle(SeasonBoughtEvent @event)
        {
            SeasonPassed();
            _dataController.WriteData();
        }

        /// <summary>
        /// Records FinishSeason progress and saves it; it is shared by the PayWall win and
        /// SeasonBoughtEvent.
        /// </summary>
        void SeasonPassed()
        {
            _dataController.QuestProgress(global::Tree.TreeQuestType.FinishSeason, 1);
			_dataController.WriteData();
        }

		public void Handle(PostcardFinishedEvent @event)
		{
			if(@event.IsSuccess)
			{
				_dataController.QuestProgress(global::Tree.TreeQuestType.Postcards, 1);
				_dataController.WriteData();
			}
		}

		public void Handle(Events.Tree.TreePostFinishedEvent @event)
		{
			if(@event.IsSuccess)
			{
				_dataController.QuestProgress(global::Tree.TreeQuestType.Post, 1);
				_dataController.WriteData();
			}
		}

		public void Handle(LivesSentEvent @event)
		{
			_dataController.QuestProgress(global::Tree.TreeQuestType.SendLives, 1);
			_dataController.WriteData();
		}

		/// <summary>
		/// Empty handler; incoming dummyEvent instances are accepted and ignored.
		/// </summary>
		public void Handle(dummyEvent @event)
		{
		}
    }
}
