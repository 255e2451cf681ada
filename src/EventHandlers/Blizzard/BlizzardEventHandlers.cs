/*
 * Two handlers pass field events on to the blizzard mechanic. Field initialization sets up the
 * blizzards, and each field change resets the mechanic's damage toggle.
 */
using Events.GameEvents;

namespace EventHandlers.Blizzard
{
    public class FieldInitializedEventHandler : IEventHandler<FieldInitialized>
    {
        private readonly IBlizzardMechanic _blizzardMechanic;
        
        public FieldInitializedEventHandler(IBlizzardMechanic blizzardMechanic)
        {
            _blizzardMechanic = blizzardMechanic;
        }

        public void Handle(FieldInitialized @event)
        {
            _blizzardMechanic.InitializeBlizzards();
        }
    }
    
    public class FieldHasBeenChangedHandler : IEventHandler<FieldHasBeenChanged>
    {
        private readonly IBlizzardMechanic _blizzardMechanic;
        
        public FieldHasBeenChangedHandler(IBlizzardMechanic blizzardMechanic)
        {
            _blizzardMechanic = blizzardMechanic;
        }

        /// <summary>
        /// ItemsMoveController.StartMove publishes FieldHasBeenChanged whenever a non-empty move
        /// batch begins, so the toggle is reset once per batch.
        /// </summary>
        public void Handle(FieldHasBeenChanged @event)
        {
            _blizzardMechanic.ResetDamageToggle();
        }
    }
}
