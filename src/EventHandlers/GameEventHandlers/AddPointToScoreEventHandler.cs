/*
 * Forwards each AddPointToScoreEvent to the score controller, which awards points for the event's
 * item; the handler keeps no state of its own.
 */
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class AddPointToScoreEventHandler: IEventHandler<AddPointToScoreEvent>
    {
        private readonly IScoreController _scoreController;

        public AddPointToScoreEventHandler(IScoreController scoreController)
        {
            _scoreController = scoreController;
        }

        public void Handle(AddPointToScoreEvent eventMessage)
        {
            _scoreController.AddPointsForItem(eventMessage.Item);
        }
    }
}
