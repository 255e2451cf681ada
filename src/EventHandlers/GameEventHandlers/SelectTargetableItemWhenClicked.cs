/*
 * Routes each TargetableItemClick to the field controller's TargetableItemClick, passing the
 * clicked item. Any selection or targeting that follows is decided there, not here.
 */
using EventHandlers;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class SelectTargetableItemWhenClicked : IEventHandler<TargetableItemClick>
    {
        #region Variables

        private readonly Game.FieldController _fieldController;

        #endregion

        #region Constructor

        public SelectTargetableItemWhenClicked(Game.FieldController fieldController)
        {
            _fieldController = fieldController;
        }

        #endregion

        #region Event Handling

        public void Handle(TargetableItemClick eventMessage)
        {
            _fieldController.TargetableItemClick(eventMessage.Item);
        }

        #endregion
    }
}
