/*
 * Confirmation window for leaving a level in progress. It reports the current targets to analytics
 * when shown and again on exit. Confirming closes the window and reports a loss to the task
 * controller with the FromExit reason.
 */
using Zenject;

namespace Windows
{
	public class LevelExitWindow : BaseWindow
	{
		[Inject]
		private CrossPromoController _crossPromoController;
		[Inject]
		private IAnalyticsController _analyticsController;
		[Inject]
		private ITaskController _taskController;
		[Inject]
	    private ITaskModel _taskModel;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_analyticsController.SendExitLevelScreenEvent(_taskModel.CurrentTargets);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void ExitButtonClick()
		{
			_analyticsController.SendExitGameEvent(_taskModel.CurrentTargets);
            _windowsController.CloseWindow(WindowType.LevelExit, true);
		    // FromExit is the reason that LevelDefeatWindow maps to a RestartAfterExit restart.
		    _taskController.LoseGame(LevelDefeatCallReason.FromExit);
        }

		private void CancelButtonClick()
		{
		    _windowsController.CloseWindow(WindowType.LevelExit, true);
		}
	}
}
