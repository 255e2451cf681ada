/*
 * Forwards RequestSwitchLivesMode events to the lives controller, which switches to the mode
 * carried by the event.
 */
using UnityEngine;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class SwitchLevelMode : IEventHandler<RequestSwitchLivesMode>
    {
        private readonly LivesController _livesController;

        public SwitchLevelMode(LivesController livesController)
        {
            _livesController = livesController;
        }

        public void Handle(RequestSwitchLivesMode eventMessage)
        {
            _livesController.SwitchMode(eventMessage.Mode);
        }
    }
}
