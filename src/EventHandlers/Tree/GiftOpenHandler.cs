/*
 * Forwards a GiftOpenEvent to the tree controller's OpenGift, with no other state or checks.
 */
using Events.Tree;
using Zenject;
using Tree;

namespace EventHandlers.Tree
{
	public class GiftOpenHandler : IEventHandler<GiftOpenEvent>
	{
		[Inject]
		private readonly TreeController _treeController;

		public void Handle(GiftOpenEvent @event)
		{
			_treeController.OpenGift();
		}
	}
}
