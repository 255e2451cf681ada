/*
 * Shown after losing a level. It titles itself with the level number, shows the level's targets,
 * and sends the lose analytics event. For a paywall level where the free paywall is unused, it
 * also marks the first paywall as lost. Restart is blocked when the player has no lives, offering
 * a cached cross-promo banner or the buy-lives window instead; closing returns to the map.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class LevelDefeatWindow : BaseWindow
	{
		public TextMeshController WindowTitle;

		[SerializeField]
		private TaskPanel _taskPanel;

		[Inject]
		private SceneParamsRepository _sceneParamsRepository;

		[Inject]
		private IScenesController _scenesController;

		[Inject]
		private CrossPromoController _crossPromoController;

		[Inject]
		private ITaskModel _taskModel;

		[Inject]
		private IAnalyticsController _analyticsController;

		private LevelDefeatWindowParams _params;

		private GameParams _gameParams;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LevelDefeatWindowParams;
			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

			if (_gameParams.LevelType == LevelType.PayWall && !UserDataHolder.IsFreePaywallUsed())
			{
				UserDataHolder.SetIsFirstPaywallLostBy(true);
			}

			UpdateWindow();
			// Lives mode is switched back to real lives whenever this window opens.
			EventPublisher.Publish(new Events.GameEvents.RequestSwitchLivesMode(LivesMode.RealLives));
			SendAnalytics();
        }

		public override void OnClose()
		{
			base.OnClose();
		}

		private void SendAnalytics()
		{
			_analyticsController.SendLoseGameEvent(_taskModel.CurrentTargets);
		}

		private void UpdateWindow()
		{
			// The order is global and one-based. For example, season 0 level 4 gives 5, and each
			// season adds MAX_LEVEL_IN_SEASON.
			var order = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
			// Paywall levels show no number, so the title's placeholder is left empty.
			var number = _gameParams.LevelType == LevelType.PayWall ? string.Empty : order.ToString();
			WindowTitle.SetText(string.Format(LanguageController.GetText(LangElement.LevelDefeatWindow_Title), number));

			_taskPanel.Initialize(_taskModel.CurrentTargets);
		}


		private void OpenLivesWindow()
		{
			_windowsController.OpenWindow(WindowType.BuyLives,
				new BuyLivesWindowParams(LivesWindowCallReason.RestartGame));
		}

		private void RestartButtonClick()
		{
			if (UserDataHolder.GetLives() == 0)
			{
				// ShowCachedBanner receives OpenLivesWindow as its callback. If it reports it
				// showed nothing, the lives window is opened directly.
				if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoCallReason.BeforeLives))
				{
					OpenLivesWindow();
				}

				// Returning here means the scene is not restarted while the player has no lives.
				return;
			}

			_windowsController.CloseWindow(WindowType.LevelDefeat, true);
			// A defeat reached by exiting restarts as RestartAfterExit; any other reason restarts as
			// RestartAfterLose.
			var startType = _params.CallReason == LevelDefeatCallReason.FromExit
				? LevelStartCallType.RestartAfterExit
				: LevelStartCallType.RestartAfterLose;

			// Season, level and type come from the current game params; only the start type
			// changes.
			_scenesController.RestartScene(new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType,
				startType));
		}

		private void CloseWindowButtonClick()
		{
			_windowsController.CloseWindow(WindowType.LevelDefeat, true);
			// Leaving the defeat window without restarting loads the map with no special entry
			// mode.
			_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None));
		}
	}
}
