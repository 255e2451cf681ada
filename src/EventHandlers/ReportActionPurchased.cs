using Payment;

namespace EventHandlers
{
    /// <summary>
    /// Marks an offer as bought when its shop item is purchased, so the offer is not shown again.
    /// Other purchases are ignored.
    /// </summary>
    public class ReportActionPurchased : IEventHandler<Events.OnPurchaseSucceded>
    {
        private readonly IActionsController _actionsController;

        public ReportActionPurchased(IActionsController actionsController)
        {
            _actionsController = actionsController;
        }

        public void Handle(Events.OnPurchaseSucceded eventMessage)
        {
            switch (eventMessage.PurchaseData.Type)
            {
                case ShopType.Action_1__01__Novice:
                    _actionsController.ReportOfferPurchased(OfferType.Novice);
                    break;
                case ShopType.Action_2__07__HalfPrice:
                    _actionsController.ReportOfferPurchased(OfferType.HalfPrice);
                    break;
                case ShopType.Action_3__15__Double:
                    _actionsController.ReportOfferPurchased(OfferType.Double);
                    break;
            }
        }
    }
}
