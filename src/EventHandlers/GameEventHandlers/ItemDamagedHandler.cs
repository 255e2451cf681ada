/*
 * Passes ItemDamaged events to the items destroy controller with the item, whether it was
 * destroyed, and its release delay.
 */
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class ItemDamagedHandler: IEventHandler<ItemDamaged>
    {
        private readonly IItemsDestroyController _itemsDestroyController;

        public ItemDamagedHandler(IItemsDestroyController itemsDestroyController)
        {
            _itemsDestroyController = itemsDestroyController;
        }

        public void Handle(ItemDamaged eventMessage)
        {
            _itemsDestroyController.ItemDamaged(eventMessage.Item, eventMessage.IsDestroyed, eventMessage.ReleaseDelay);
        }
    }
}
