/*
 * Answers a ComingSoonButtonRequested event by showing the coming-soon message through the map
 * controller. OpenClouds hides the same message again with false.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class ShowComingSoonButton : IEventHandler<ComingSoonButtonRequested>
    {
        private readonly IMapController _mapController;
        public ShowComingSoonButton(IMapController mapController)
        {
            _mapController = mapController;
        }

        public void Handle(ComingSoonButtonRequested eventMessage)
        {
            _mapController.ShowComingSoonMessage(true);
        }
    }
}
