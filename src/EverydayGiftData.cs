/// <summary>
/// One day of the 7-day gift: what is given and how much (Constants.EVERYDAY_GIFTS).
/// </summary>
public class EverydayGiftData
{
    public RewardType Type;
    public int Count;
}
