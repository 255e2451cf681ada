/*
 * Shows the stone eater through its controller once the field has finished initializing. The
 * event's payload is ignored.
 */
using Events.GameEvents;

namespace Game.EventHandlers.StoneEater
{
    public class ShowStoneEater : IEventHandler<FieldInitialized>
    {
        private readonly StoneEaterController _stoneEaterController;

        public ShowStoneEater(StoneEaterController stoneEaterController)
        {
            _stoneEaterController = stoneEaterController;
        }
        
        public void Handle(FieldInitialized eventMessage)
        {
            _stoneEaterController.Show();
        }
    }
}
