/*
 * Opens the TreeDecorations window with the Shop layout and reports a shop click to analytics.
 * TreeOpenStoreHandler does the same with the Store layout.
 */
using Zenject;
using Events.Tree;

namespace EventHandlers.Tree
{
	public class TreeOpenShopHandler : IEventHandler<TreeOpenShop>
	{
		[Inject]
		private readonly IWindowsController _windowsController;

        [Inject]
        protected readonly IAnalyticsController _analyticsController;

        public void Handle(TreeOpenShop shop)
		{
			_windowsController.OpenWindow(WindowType.TreeDecorations, new global::Tree.TreeToyWindowParams(global::Tree.TreeDecorWindowLayout.Shop));
            _analyticsController.TreeShopClicked();
		}
	}
}
