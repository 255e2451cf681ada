/*
 * When the field is initialized, tells the garlands controller to make its first index active. The
 * controller comes in by Zenject field injection, not through a constructor.
 */
using EventHandlers;
using Events.GameEvents;
using Game;
using Zenject;

namespace EventHandlers.GameEventHandlers
{
    public class HandleGarlandsFirstIndex : IEventHandler<FieldInitialized>
    {
        #region Variables

        [Inject] private GarlandsController _controller;
        
        #endregion

        #region Event Handling

        public void Handle(FieldInitialized eventMessage)
        {
            _controller.SetFirstIndexActive();
        }

        #endregion
    }
}
