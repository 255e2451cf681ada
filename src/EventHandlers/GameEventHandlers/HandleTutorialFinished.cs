/*
 * When the tutorial ends, clears the tutorial flag and opens the tutorial-end info window with a
 * close callback. When that window closes, the callback makes the field controller look for
 * combinations or move items. This means regular play resumes only after the window is dismissed.
 */
using EventHandlers;
using Events.GameEvents;
using Game;
using Utils;
using Windows;

namespace EventHandlers.GameEventHandlers
{
    public class HandleTutorialFinished : IEventHandler<TutorialFinished>
    {
        #region Variables
        private readonly IWindowsController _windowsController;
        private readonly ITutorialsController _tutorialsController;
        private readonly FieldController _fieldController;
        #endregion

        #region Constructor
        public HandleTutorialFinished(IWindowsController windowsController, 
                                      ITutorialsController tutorialsController,
                                      FieldController fieldController)
        {
            _windowsController = windowsController;
            _tutorialsController = tutorialsController;
            _fieldController = fieldController;
        }
        #endregion

        #region Event Handling
        public void Handle(TutorialFinished eventMessage)
        {
            // The flag is cleared before the window opens, so later checks of IsTutorial, such as
            // the one in the field-initialized handler, take the non-tutorial path.
            _tutorialsController.IsTutorial = false;
            _windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.TutorialEnd, OnInfoWindowClosed));
        }

        private void OnInfoWindowClosed()
        {
            _fieldController.FindCombinationsOrMoveItems();
        }
        #endregion
    }
}
