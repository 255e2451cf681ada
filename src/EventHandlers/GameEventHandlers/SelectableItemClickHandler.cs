/*
 * One class handles two events: a click on a selectable item goes to FieldController.ItemClick and
 * pointer entry goes to ItemEnter, each with the event's item passed through.
 */
using Events.GameEvents;
using Game;

namespace EventHandlers.GameEventHandlers
{
    public class SelectableItemClickHandler: IEventHandler<SelectableItemClick>, IEventHandler<SelectableItemEnter>
    {
        private readonly FieldController _fieldController;

        public SelectableItemClickHandler(FieldController fieldController)
        {
            _fieldController = fieldController;
        }

        public void Handle(SelectableItemClick eventMessage)
        {
            _fieldController.ItemClick(eventMessage.Item);
        }

        public void Handle(SelectableItemEnter eventMessage)
        {
            _fieldController.ItemEnter(eventMessage.Item);
        }
    }
}
