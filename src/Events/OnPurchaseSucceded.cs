namespace Events
{
    /// <summary>
    /// Carries the purchase that succeeded.
    /// </summary>
    public class OnPurchaseSucceded
    {
        public PurchaseData PurchaseData { get; private set; }

        public OnPurchaseSucceded(PurchaseData purchaseData)
        {
            PurchaseData = purchaseData;
        }
    }
}
