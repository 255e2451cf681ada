using Payment;

/// <summary>
/// Static access for windows to events built by AnalyticsController; each call forwards to the
/// controller's Instance.
/// </summary>
public static class AnalyticsEvents
{
    public static void SendOpenEpisodeScreenViewEvent(int season)
    {
        AnalyticsController.Instance.SendOpenEpisodeScreenViewEvent(season);
    }

    public static void SendOpenEpisodeEvent(int season)
    {
        AnalyticsController.Instance.SendOpenEpisodeEvent(season);
    }

    public static void SendSpecialOfferEvent(ShopType shopType, ActionWindowCallReason callReason)
    {
        AnalyticsController.Instance.SendSpecialOfferEvent(shopType, callReason);
    }

    public static void SendClickBuyEvent(TransactionItem item, TransactionCallReason reason, ShopType shopType)
    {
        AnalyticsController.Instance.SendClickBuyEvent(item, reason, shopType);
    }
}
