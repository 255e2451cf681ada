/*
 * Persisted holder of the reward queue, which RewardsController consumes from its head.
 */
using System.Collections.Generic;

[BundleVersion( 27 )]
public class RewardsData : IPlayerPrefsData
{
    [BundleVersion( 27 )]
    public List<RewardData> RewardsQueue = new List<RewardData>();
}
