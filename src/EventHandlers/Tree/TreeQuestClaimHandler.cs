/*
 * Adds one decor of the event's Reward kind with reason QuestReward; the data controller saves it
 * and queues the reward.
 */
using Events;
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class TreeQuestClaimHandler : IEventHandler<TreeQuestClaimEvent>
	{
		[Inject] TreeData.ITree17DataController _dataController;

		public void Handle(TreeQuestClaimEvent @event)
		{
			_dataController.AddDecor(@event.Reward, TreeData.Tree17StoreItemAddReason.QuestReward, 1);
		}
	}
}
