/*
 * Cancels the tree edits, then publishes TreeViewMode carrying the event's callback, which
 * TreeEditModeHandler passes to SwitchMode(false, callback).
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class CancelTreeHandler : IEventHandler<CancelTree>
	{
		[Inject]
		private readonly TreeController _treeController;

		public void Handle(CancelTree @event)
		{
			_treeController.CancelTree();
			EventPublisher.Publish<TreeViewMode>(new TreeViewMode(@event.Callback));
		}
	}
}
