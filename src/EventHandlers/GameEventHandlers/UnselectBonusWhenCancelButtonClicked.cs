/*
 * When the cancel button of the bonus description is clicked, asks the bonuses controller to
 * unselect the bonus. The message is empty, so the click itself is the only input.
 */
using EventHandlers;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class UnselectBonusWhenCancelButtonClicked : IEventHandler<BonusDescriptionCancelButtonClicked>
    {
        #region Variables

        private readonly IBonusesController _bonusesController;

        #endregion

        public UnselectBonusWhenCancelButtonClicked(IBonusesController bonusesController)
        {
            _bonusesController = bonusesController;
        }

        #region Event Handling

        public void Handle(BonusDescriptionCancelButtonClicked eventMessage)
        {
            _bonusesController.UnselectBonus();
        }

        #endregion
    }
}
