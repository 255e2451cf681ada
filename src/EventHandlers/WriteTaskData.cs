using Zenject;

namespace EventHandlers
{
    /// <summary>
    /// Writes the level's moves into the analytics event: value2 the moves used, value3 the moves
    /// left. Outside the Game scene there is no moves controller and the event is left as it is.
    /// </summary>
    public class WriteTaskData : IEventHandler<Events.RequestWriteTaskData>
    {
        private readonly IMovesController _movesController;

        public WriteTaskData([InjectOptional]IMovesController movesController)
        {
            _movesController = movesController;
        }

        public void Handle(Events.RequestWriteTaskData eventMessage)
        {
            if (_movesController == null)
                return;
            eventMessage.AnalyticsEvent.value2 = _movesController.UsedMoves;
            eventMessage.AnalyticsEvent.value3 = _movesController.RemainingMoves;
        }
    }
}
