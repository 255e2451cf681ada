/*
 * Decides what happens once the field is set up. During a tutorial it only shows the next tutorial
 * step. Otherwise it asks the moves finder for a first possible move. If there is none, it mixes
 * the field and passes the field controller's FindCombinationsOrMoveItems as the callback; if
 * there is one, it starts a hint for that move.
 */
using EventHandlers;
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class HandleFieldInitialized : IEventHandler<FieldInitialized>
    {
        #region Variables

        private readonly HintController _hintController;
        private readonly ITutorialsController _tutorialsController;
        private readonly IMovesFinder _movesFinder;
        private readonly IMixFieldController _mixFieldController;
        private readonly Game.FieldController _fieldController;

        #endregion

        #region Constructor

        public HandleFieldInitialized(HintController hintController,
                                      ITutorialsController tutorialsController,
                                      IMovesFinder movesFinder,
                                      IMixFieldController mixFieldController,
                                      Game.FieldController fieldController)
        {
            _hintController = hintController;
            _tutorialsController = tutorialsController;
            _movesFinder = movesFinder;
            _mixFieldController = mixFieldController;
            _fieldController = fieldController;
        }

        #endregion

        #region Event Handling

        public void Handle(FieldInitialized eventMessage)
        {
            if (!_tutorialsController.IsTutorial)
            {
                var possibleMove = _movesFinder.GetFirstPossibleMove();
                // A null result means no possible move was found, so the field is mixed and no
                // hint is started.
                if (possibleMove == null)
                    _mixFieldController.MixField(_fieldController.FindCombinationsOrMoveItems);
                else
                {
                    // This uses the same 4f delay that HintItems has by default, with the tutorial
                    // flag off.
                    _hintController.StartHint(possibleMove, 4f, false);
                }
            }
            else
            {
                _tutorialsController.ShowNextStep();
            }
        }

        #endregion
    }
}
