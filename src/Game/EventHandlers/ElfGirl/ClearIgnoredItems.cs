/*
 * Asks the combinations controller to clear its ignored items each time an ItemLevelChanged event
 * arrives. The event's contents are not read.
 */
using Events.GameEvents;

namespace Game.EventHandlers.ElfGirl
{
    public class ClearIgnoredItems : IEventHandler<ItemLevelChanged>
    {
        private readonly ICombinationsController _combinationsController;

        public ClearIgnoredItems(ICombinationsController combinationsController)
        {
            _combinationsController = combinationsController;
        }

        public void Handle(ItemLevelChanged eventMessage)
        {
            _combinationsController.ClearIgnoredItems();
        }
    }
}
