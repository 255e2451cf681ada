/*
 * After a social login finishes, asks the map controller to try a sync.
 * UpdateMapControlsWhenSocialLoginFinished handles the same event.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class TrySyncAfterAuth : IEventHandler<SocialLoginFinished>
    {
        private readonly IMapController _mapController;
        public TrySyncAfterAuth(IMapController mapController)
        {
            _mapController = mapController;
        }

        public void Handle(SocialLoginFinished eventMessage)
        { 
            _mapController.TrySync();
        }
    }
}
