/*
 * Routes DealDamageToNode events to the items destroy controller, passing the node unchanged;
 * DamageNode decides what the damage does.
 */
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class DealDamageToNodeHandler : IEventHandler<DealDamageToNode>
    {
        private readonly IItemsDestroyController _itemsDestroyController;

        public DealDamageToNodeHandler(IItemsDestroyController itemsDestroyController)
        {
            _itemsDestroyController = itemsDestroyController;
        }

        public void Handle(DealDamageToNode eventMessage)
        {
            _itemsDestroyController.DamageNode(eventMessage.Node);
        }
    }
}
