/// <summary>
/// One queued reward: its type, stored as the enum's integer value, and a count, which for
/// TreeToyID holds a decor kind.
/// </summary>
public class RewardData : IPlayerPrefsData
{
    [EnumStoreType(EnumStoreType.Value)]
    [BundleVersion( 27 )]
    public RewardType RewardType;
    [BundleVersion( 27 )]
    public int Count;

    public RewardData()
    {
    }
    public RewardData( RewardType rewardType, int count )
    {
        this.RewardType = rewardType;
        this.Count = count;
    }
}
