/*
 * Reacts to the application resuming from pause by asking the map controller to try a sync. The
 * windows and arrow controllers are injected and stored along with the map controller, but only
 * the map controller is called here.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class HandleApplicationUnpaused : IEventHandler<OnApplicationUnpausedEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly IMapController _mapController;
        private readonly ArrowController _arrowController;

        public HandleApplicationUnpaused(IWindowsController windowsController, IMapController mapController, 
            ArrowController arrowController)
        {
            _windowsController = windowsController;
            _mapController = mapController;
            _arrowController = arrowController;
        }

        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _mapController.TrySync();
        }
    }
}
