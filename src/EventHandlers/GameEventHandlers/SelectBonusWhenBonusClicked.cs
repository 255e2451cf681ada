/*
 * Selects the clicked bonus type through the bonuses controller. Clicks are ignored while input
 * control is unavailable. Otherwise any current field item selection is cleared before the bonus
 * is selected.
 */
using Events.GameEvents;
using Game;

namespace EventHandlers.GameEventHandlers
{
    public class SelectBonusWhenBonusClicked : IEventHandler<BonusClicked>
    {
        private readonly FieldController _fieldController;
        private readonly IBonusesController _bonusesController;
        private readonly InputController _inputController;

        public SelectBonusWhenBonusClicked(FieldController fieldController, 
            IBonusesController bonusesController, InputController inputController)
        {
            _fieldController = fieldController;
            _bonusesController = bonusesController;
            _inputController = inputController;

        }

        public void Handle(BonusClicked eventMessage)
        {
            if (!_inputController.IsControlAvailable) return;
            _fieldController.UnselectItem();
            _bonusesController.SelectBonus(eventMessage.BonusType);
        }
    }
}
