/*
 * When a viral quest is completed, asks the map controller to update the viral quest button; the
 * handler holds no state other than that controller.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class HideViralQuestButton : IEventHandler<ViralQuestCompleted>
    {
        private readonly IMapController _mapController;
        public HideViralQuestButton(IMapController mapController)
        {
            _mapController = mapController;
        }

        public void Handle(ViralQuestCompleted eventMessage)
        { 
            _mapController.UpdateViralQuestButton();
        }
    }
}
