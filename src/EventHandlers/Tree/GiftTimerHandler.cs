/*
 * Opens the TreeGift window whenever a GiftTimerEvent is published; the event carries no data.
 */
using Events.Tree;
using Zenject;

namespace EventHandlers.Tree
{
	public class GiftTimerHandler : IEventHandler<GiftTimerEvent>
	{
		[Inject]
		private readonly IWindowsController _windowsController;

		public void Handle(GiftTimerEvent @event)
		{
			_windowsController.OpenWindow(WindowType.TreeGift);
		}
	}
}
