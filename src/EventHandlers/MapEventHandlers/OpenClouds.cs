/*
 * Handles a click on the coming-soon button by first telling the map mover to open the clouds. It
 * then hides the coming-soon message through the map controller.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class OpenClouds : IEventHandler<ComingSoonButtonClicked>
    {
        private readonly IMapMover _mapMover;
        private readonly IMapController _mapController;

        public OpenClouds(IMapMover mapMover, IMapController mapController)
        {
            _mapMover = mapMover;
            _mapController = mapController;
        }

        public void Handle(ComingSoonButtonClicked eventMessage)
        {
            _mapMover.OpenClouds();
            // False hides the message that ShowComingSoonButton turns on with true.
            _mapController.ShowComingSoonMessage(false);
        }
    }
}
