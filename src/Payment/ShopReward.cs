namespace Payment
{
    /// <summary>
    /// One reward of a purchase. For RewardType.TreeToyID the value is a decor kind, not an amount.
    /// </summary>
    public class ShopReward
    {
        public RewardType Type;
        public int Value;
    }
}
