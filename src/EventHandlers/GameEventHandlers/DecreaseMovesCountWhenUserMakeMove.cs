/*
 * Calls DecreaseMoves once for each PlayerMadeCombination event; the moves controller decides how
 * the count changes.
 */
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class DecreaseMovesCountWhenUserMakeMove : IEventHandler<PlayerMadeCombination>
    {
        private readonly IMovesController _movesController;

        public DecreaseMovesCountWhenUserMakeMove(IMovesController movesController)
        {
            _movesController = movesController;
        }

        public void Handle(PlayerMadeCombination eventMessage)
        {
            _movesController.DecreaseMoves();
        }
    }
}
