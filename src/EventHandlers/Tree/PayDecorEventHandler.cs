/*
 * Starts a purchase for the event's ShopType, then closes the decorations window if CloseWindow is
 * set. PurchaseItem's result isn't checked, so the window closes right after the call.
 */
using Events.Tree;
using Zenject;
using Payment;

namespace EventHandlers.Tree
{
    public class PayDecorEventHandler : IEventHandler<PayDecorEvent>
    {
        [Inject]
        private readonly IPaymentController _paymentController;

        [Inject]
        private readonly IWindowsController _windowsController;

        public void Handle(PayDecorEvent @event)
        {
            _paymentController.PurchaseItem(@event.ShopType);

			if (@event.CloseWindow)
			{
				_windowsController.CloseWindow(WindowType.TreeDecorations, true);
			}
        }
    }
}
