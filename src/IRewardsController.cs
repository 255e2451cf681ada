/// <summary>
/// Adds a reward of a given type and count to a queue.
/// </summary>
public interface IRewardsController
{
    void AddRewardToQueue(RewardType rewardType, int count);
}
