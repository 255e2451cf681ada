/*
 * Saves the tree, then publishes TreeViewMode without a callback, so the tree switches back to
 * view mode.
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class SaveTreeHandler : IEventHandler<SaveTree>
	{
		[Inject]
		private readonly TreeController _treeController;

		public void Handle(SaveTree @event)
		{
			_treeController.SaveTree();
			EventPublisher.Publish<TreeViewMode>(new TreeViewMode());
		}
	}
}
