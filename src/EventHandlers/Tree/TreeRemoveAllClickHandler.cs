/*
 * Reports TreeDecorRemoval(false) to analytics and opens the TreeRemoveAll window;
 * TreeRemoveAllApplyHandler reports true when the removal is applied.
 */
using Events.Tree;
using Zenject;

namespace EventHandlers.Tree
{
	public class TreeRemoveAllClickHandler : IEventHandler<TreeRemoveAllClickEvent>
	{
		[Inject]
		private readonly IWindowsController _windowsController;

        [Inject]
        protected readonly IAnalyticsController _analyticsController;

        public void Handle(TreeRemoveAllClickEvent @event)
		{
            _analyticsController.TreeDecorRemoval(false);
            _windowsController.OpenWindow(WindowType.TreeRemoveAll);
		}
	}
}
