using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class ChangeSeason : IEventHandler<SeasonChangeRequested>
    {
        private readonly IMapController _mapController;

        public ChangeSeason(IMapController mapController)
        {
            _mapController = mapController;
        }

        /// <summary>
        /// The season setter rebuilds the map and requests the new background, whose arrival
        /// opens the clouds again.
        /// </summary>
        public void Handle(SeasonChangeRequested eventMessage)
        {
            _mapController.CurrentSeason += eventMessage.IsNext ? 1 : -1;
        }
    }
}
