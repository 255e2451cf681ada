/*
 * Turns a successful purchase into queued rewards. It asks the payment controller for the rewards
 * of the purchased type and adds each one to the rewards queue.
 */
using Payment;

namespace EventHandlers.Rewards
{
    public class OnPurchaseSuccededEventHandler : IEventHandler<Events.OnPurchaseSucceded>
    {
        private readonly IPaymentController _paymentController;
        private readonly IRewardsController _rewardsController;

        public OnPurchaseSuccededEventHandler( IPaymentController paymentController, IRewardsController rewardsController)
        {
            this._paymentController = paymentController;
            this._rewardsController = rewardsController;
        }
        
        public void Handle( Events.OnPurchaseSucceded @event )
        {
            var rewards = _paymentController.GetRewardsForPurchase(@event.PurchaseData.Type);
            int count = rewards.Count;
            // Walks the list backwards, so rewards [A, B, C] are queued as C, B, A. The queue
            // shows from its head, so C is displayed first.
            for ( int i = count - 1; i >= 0; i-- )
            {
                this._rewardsController.AddRewardToQueue( rewards[i].Type, rewards[i].Value );
            }
        }
    }
}
