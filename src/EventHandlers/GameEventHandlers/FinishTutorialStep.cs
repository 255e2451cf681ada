/*
 * Moves the tutorial forward in response to player actions. A used bonus or a made combination
 * only finishes the current step. Selecting a bonus or pressing the tutorial's next button
 * finishes the step and then shows the next one. None of the four messages' contents are read, so
 * the handler reacts only to which event arrived.
 */
using EventHandlers;
using Events;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class FinishTutorialStep : IEventHandler<PlayerUsedBonus>, IEventHandler<PlayerMadeCombination>, IEventHandler<PlayerSelectedBonus>, IEventHandler<UserClickedTutorialNextButton>
    {
        #region Variables
        private readonly ITutorialsController _tutorialsController;
        #endregion

        #region Constructor
        public FinishTutorialStep(ITutorialsController tutorialsController)
        {
            _tutorialsController = tutorialsController;
        }
        #endregion

        #region Event Handling

        #region IEventHandler<PlayerUsedBonus> implementation
        public void Handle(PlayerUsedBonus eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }
        #endregion

        #region IEventHandler<PlayerMadeCombination> implementation
        public void Handle(PlayerMadeCombination eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }
        #endregion

        #region IEventHandler<PlayerSelectedBonus> implementation
        public void Handle(PlayerSelectedBonus eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
            // The current step is finished before the next one is shown; the next-button handler
            // below uses the same order.
            _tutorialsController.ShowNextStep();
        }
        #endregion

        #region IEventHandler<UserClickedTutorialNextButton> implementation

        public void Handle(UserClickedTutorialNextButton eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
            _tutorialsController.ShowNextStep();
        }

        #endregion


        #endregion
    }
}
