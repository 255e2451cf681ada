/*
 * Answers a ClosedSeasonMessageRequested event by telling the map controller to show the
 * closed-season message, passing true to make it visible.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class ShowClosedSeasonMessage : IEventHandler<ClosedSeasonMessageRequested>
    {
        private readonly IMapController _mapController;
        public ShowClosedSeasonMessage(IMapController mapController)
        {
            _mapController = mapController;
        }

        public void Handle(ClosedSeasonMessageRequested eventMessage)
        {
            _mapController.ShowClosedSeasonMessage(true);
        }
    }
}
