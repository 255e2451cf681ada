/*
 * Reports TreeDecorRemoval(true) to analytics and then clears every decoration from the tree
 * through the tree controller.
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class TreeRemoveAllApplyHandler : IEventHandler<TreeRemoveAllApplyEvent>
	{
        [Inject]
        protected readonly IAnalyticsController _analyticsController;

        [Inject]
		protected readonly TreeController _treeController;

		public void Handle(TreeRemoveAllApplyEvent @event)
		{
            _analyticsController.TreeDecorRemoval(true);
            _treeController.ClearTree();
		}
	}
}
