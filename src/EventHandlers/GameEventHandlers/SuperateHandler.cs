/*
 * Replaces an item with a super version of itself. The task check, with scoring, is published
 * first while the original item still exists. The item's colour and coordinates are read before it
 * is released. A new Tile with that colour and the requested type is then created and registered
 * at the same coordinates.
 */
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class SuperateHandler : IEventHandler<Superate>
    {
        private readonly IItemsFactory _itemsFactory;
        private readonly FieldRepository _fieldRepository;

        public SuperateHandler(IItemsFactory itemsFactory, FieldRepository fieldRepository)
        {
            _itemsFactory = itemsFactory;
            _fieldRepository = fieldRepository;
        }

        public void Handle(Superate eventMessage)
        {
            EventPublisher.Publish(new CheckTask(eventMessage.Item, true));
            var data = new TileData(eventMessage.Item.GetColorableProperty().Color, eventMessage.TypeToSet);
            ItemCoords coords = eventMessage.Item.Coords;
            _itemsFactory.ReleaseItem(eventMessage.Item);
            var superedItem = _itemsFactory.GetItem(ItemType.Tile, data, coords, ItemInitializationType.AtRuntime);
            _fieldRepository.AddAsItem(superedItem, coords);
        }
    }
}
