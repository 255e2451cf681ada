/*
 * Handles picks of toys, garlands and tinsel. Each handler first publishes TreeEditMode, which
 * TreeEditModeHandler turns into SwitchMode(true, null), then hands the pick to the tree
 * controller. Only a toy pick closes the decorations window and spawns at a position; garland and
 * tinsel pass their Remove flag.
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class TreeDecorPickedHandler : 
		IEventHandler<TreeToyPicked>, 
		IEventHandler<TreeGarlandPicked>,
		IEventHandler<TreeTinselPicked>
	{
		[Inject]
		private readonly IWindowsController _windowsController;
		
		[Inject]
		private readonly TreeController _treeController;

		public void Handle(TreeToyPicked decor)
		{
			EventPublisher.Publish<TreeEditMode>(new TreeEditMode());

			_windowsController.CloseWindow(WindowType.TreeDecorations, true);
			
			_treeController.SpawnToy(decor.Kind, decor.Position, true);
		}

		public void Handle(TreeGarlandPicked decor)
		{
			EventPublisher.Publish<TreeEditMode>(new TreeEditMode());

			_treeController.GarlandPicked(decor.Kind, decor.Remove);
		}

		public void Handle(TreeTinselPicked decor)
		{
			EventPublisher.Publish<TreeEditMode>(new TreeEditMode());
			
			_treeController.TinselPicked(decor.Kind, decor.Remove);
		}
	}
}
