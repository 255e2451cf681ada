/*
 * After a social login finishes, refreshes the map's invite and mail buttons through the map
 * controller so that they match the new login state.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class UpdateMapControlsWhenSocialLoginFinished : IEventHandler<SocialLoginFinished>
    {
        private readonly IMapController _mapController;
        public UpdateMapControlsWhenSocialLoginFinished(IMapController mapController)
        {
            _mapController = mapController;
        }

        public void Handle(SocialLoginFinished eventMessage)
        {
            _mapController.UpdateInviteButton();
            _mapController.UpdateMailButton();
        }
    }
}
