/*
 * Passes each HintItems message's coordinates, delay and tutorial flag unchanged to the hint
 * controller's StartHint. The field-initialized handler calls the same method with fixed values.
 */
using EventHandlers;
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class HintItemsHandler : IEventHandler<HintItems>
    {
        #region Variables
        private readonly HintController _hintController;
        #endregion

        #region Constructor
        public HintItemsHandler(HintController hintController)
        {
            _hintController = hintController;
        }
        #endregion

        #region Event Handling

        #region IEventHandler<HintItems> implementation
        public void Handle(HintItems eventMessage)
        {
            _hintController.StartHint(eventMessage.Coords, eventMessage.Delay, eventMessage.ForTutor);
        }
        #endregion

        #endregion
    }
}
