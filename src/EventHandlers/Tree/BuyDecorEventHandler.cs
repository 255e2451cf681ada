/*
 * Buys one tree decoration for coins. It charges the CoinsPrice that the decor view gives for the
 * event's Kind. On success it adds one decor with reason ShopBuyCoins and, if asked, closes the
 * decorations window. When Pay returns false it opens the Bank window instead.
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class BuyDecorEventHandler : IEventHandler<BuyDecorEvent>
	{
		[Inject]
		private readonly IWindowsController _windowsController;

		[Inject]
		private readonly TreeDecorDataView _view;

		[Inject] TreeData.ITree17DataController _dataController;

		public void Handle(BuyDecorEvent @event)
		{
			if(UserDataHolder.Pay(_view.GetData(@event.Kind).CoinsPrice))
			{
				_dataController.AddDecor(@event.Kind, TreeData.Tree17StoreItemAddReason.ShopBuyCoins, 1);

				if(@event.CloseWindow)
				{
					_windowsController.CloseWindow(WindowType.TreeDecorations, true);
				}
			}
			else
			{
				_windowsController.OpenWindow(WindowType.Bank);
			}
		}
	}
}
