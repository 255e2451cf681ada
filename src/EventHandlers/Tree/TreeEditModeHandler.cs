/*
 * Maps the two mode events onto SwitchMode: TreeEditMode enables editing and ignores its callback,
 * while TreeViewMode disables editing and forwards its callback.
 */
using Events.Tree;
using Tree;
using Zenject;

namespace EventHandlers.Tree
{
	public class TreeEditModeHandler : IEventHandler<TreeEditMode>, IEventHandler<TreeViewMode>
	{
		[Inject]
		private readonly TreeController _treeController;

		public void Handle(TreeEditMode @event)
		{
			_treeController.SwitchMode(true, null);
		}

		public void Handle(TreeViewMode @event)
		{
			_treeController.SwitchMode(false, @event.Callback);
		}
	}
}
