/*
 * Opens the TreeDecorations window with the Store layout and reports a store click to analytics.
 * It differs from TreeOpenShopHandler only in layout and analytics call.
 */
using Zenject;
using Events.Tree;

namespace EventHandlers.Tree
{
	public class TreeOpenStoreHandler : IEventHandler<TreeOpenStore>
	{
		[Inject]
		private readonly IWindowsController _windowsController;

        [Inject]
        protected readonly IAnalyticsController _analyticsController;

        public void Handle(TreeOpenStore @event)
		{
			_windowsController.OpenWindow(WindowType.TreeDecorations, new global::Tree.TreeToyWindowParams(global::Tree.TreeDecorWindowLayout.Store));
            _analyticsController.TreeStoreClicked();
		}
	}
}
