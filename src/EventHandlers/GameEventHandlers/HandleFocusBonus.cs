/*
 * Forwards each FocusBonus message to the bonuses controller, passing only the bonus type the
 * message carries. The handler keeps no state beyond the injected controller.
 */
using EventHandlers;
using Events.GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace EventHandlers.GameEventHandlers
{
    public class HandleFocusBonus : IEventHandler<FocusBonus>
    {
        #region Variables

        private readonly IBonusesController _bonusesController;

        #endregion

        #region Constructor

        public HandleFocusBonus(IBonusesController bonusesController)
        {
            _bonusesController = bonusesController;
        }

        #endregion

        #region Event Handling

        public void Handle(FocusBonus eventMessage)
        {
            _bonusesController.FocusBonus(eventMessage.BonusType);
        }

        #endregion
    }
}
