/*
 * Pushes the coin count from each CoinsChanged event into the coins controller; the handler itself
 * stores no count.
 */
using Events;

namespace EventHandlers.GameEventHandlers
{
    public class UpdateCoins : IEventHandler<CoinsChanged>
    {
        private readonly CoinsController _coinsController;

        public UpdateCoins(CoinsController coinsController)
        {
            _coinsController = coinsController;
        }

        public void Handle(CoinsChanged eventMessage)
        {
            _coinsController.UpdateCoins(eventMessage.Count);
        }
    }
}
