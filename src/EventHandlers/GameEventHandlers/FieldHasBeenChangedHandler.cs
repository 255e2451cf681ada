/*
 * Responds to each FieldHasBeenChanged message by telling the injected mechanics controller to
 * reset the mechanics that depend on the field. The message carries no data, so nothing is read
 * from it.
 */
using EventHandlers;
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class FieldHasBeenChangedHandler : IEventHandler<FieldHasBeenChanged>
    {
        #region Variables

        private readonly IMechanicsController _mechanicsController;

        #endregion

        public FieldHasBeenChangedHandler(IMechanicsController mechanicsController)
        {
            _mechanicsController = mechanicsController;
        }

        #region Event Handling

        public void Handle(FieldHasBeenChanged eventMessage)
        {
            _mechanicsController.ResetMechanicsDependingOnFieldChanges();
        }

        #endregion
    }
}
