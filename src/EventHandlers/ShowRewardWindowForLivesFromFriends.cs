namespace EventHandlers
{
    /// <summary>
    /// Shows the accepted lives from friends as a reward, through the rewards queue.
    /// </summary>
    public class ShowRewardWindowForLivesFromFriends : IEventHandler<Events.LivesFromFriendsReceived>
    {
        private readonly IRewardsController _rewardsController;

        public ShowRewardWindowForLivesFromFriends(IRewardsController rewardsController)
        {
            _rewardsController = rewardsController;
        }

        public void Handle(Events.LivesFromFriendsReceived eventMessage)
        {
            _rewardsController.AddRewardToQueue(RewardType.Life, eventMessage.Count);
        }
    }
}
