/*
 * The level-won dialog fills its title with the level number, shows the stored score and animates
 * the earned stars, then routes the player onward. Initialize reads the game scene's parameters,
 * which every later step relies on, and sends the win analytics event once. The close, next and
 * restart handlers all check the _isUserCanCloseWindow gate. Close and next go through Handle,
 * which closes this window and opens the rate-app window, the champion window or the map. The
 * share path runs from OnAuthWindowClosed to StartShare to OnShareFinished, and the window stays
 * blocked while the post is pending.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using System.Collections;
using UnityEngine;
using Core;
using Analytics;
using Zenject;
using Events;
using Public;
using Facebook.Unity;
using DG.Tweening;
using UI;

namespace Windows
{
	public class LevelWinWindow : LevelStarTopWindow 
	{
		/// <summary>
		/// Progress indicator driven by IndicationStart and IndicationFinish while a wall post is
		/// in flight.
		/// </summary>
		public BaseAsyncIndication Indication;
		public tk2dUIToggleButton Share;
		public GameObject ShareGroup;
		public Collider NextButtonCollider;
		public Collider RestartButtonCollider;

		[Inject]
		protected SceneParamsRepository _sceneParamsRepository;

		[Inject]
		protected ITaskModel _taskModel;

		protected GameParams _gameParams;
		protected PostWallData _postWallData;
		/// <summary>
		/// Kept for TryOpenRateWindow, which reads the battle result; it is null if the window was
		/// opened with params of another type.
		/// </summary>
		private LevelWinWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			// The base call comes first; _gameParams must be read here before UpdateWindow,
			// because the title, score and stars all index by its season and level.
			base.Initialize(@params);
			_params = @params as LevelWinWindowParams;

			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
			_levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

			ShareGroup.SetActive(false);
			UpdateWindow();
			SendAnalytics();
			// Needs a child named SocialPanel, because Find returns null otherwise and the
			// SetActive call throws.
			transform.Find("SocialPanel").gameObject.SetActive(false);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void SendAnalytics()
		{
			AppAnalyticsGateway.SendWinGameEvent(_taskModel.CurrentTargets);
		}

		/// <summary>
		/// Blocks every way out of the window for the length of the post: the gate turns the click
		/// handlers into no-ops, and the disabled colliders stop the next and restart buttons from
		/// receiving presses.
		/// </summary>
		protected override void IndicationStart()
		{
			ShareGroup.SetActive(false);
			_isUserCanCloseWindow = false;
			NextButtonCollider.enabled = false;
			RestartButtonCollider.enabled = false;

			Indication.ReportOperationStart();
		}

		/// <summary>
		/// Reopens the close gate and the buttons, then hands the result to the indicator so it can
		/// play its success or failure ending.
		/// </summary>
		protected override void IndicationFinish(bool isSuccess)
		{
			_isUserCanCloseWindow = true;
			NextButtonCollider.enabled = true;
			RestartButtonCollider.enabled = true;
			Indication.ReportOperationEnd(isSuccess);
		}

		private void OnSocialLoginStarted()
		{
			_isUserCanCloseWindow = false;
		}

		private void OnSocialLoginFinished()
		{
			_isUserCanCloseWindow = true;
		}

		void UpdateWindow()
		{
			string text = LanguageController.GetText(LangElement.LevelWinWindow_Title);
			// Global one-based level number; for example, if MAX_LEVEL_IN_SEASON were 20, season 1
			// and level 4 would give 1*20+4+1 = 25.
			int levelNumber = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
			// Only Normal levels get a number in the title; other types format the title with an
			// empty string.
			string levelNumberStr = _gameParams.LevelType == LevelType.Normal ? levelNumber.ToString() : string.Empty;
			WindowTitle.SetText(string.Format(text, levelNumberStr));

			int score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level);
			Score.SetText(string.Format(LanguageController.GetText(LangElement.LevelStartWindow_Score), score));
			// Runs as a coroutine, so it stops when the window is disabled (see OnDisable).
			StartCoroutine(AnimateStars());
		}

		private IEnumerator AnimateStars()
		{
			int stars = UserDataHolder.GetStarsForLevel(_gameParams.Season, _gameParams.Level);
			// All stars start hidden, so a star past the earned count is never shown.
			Stars.ForEach(c => c.Star.SetActive(false));
			yield return new WaitForSeconds(0.2f);
			for(int i = 0; i < Stars.Count; i++)
			{
				StarData star = Stars[i];
				// Only the first `stars` entries animate; for example, 2 earned out of 3 pop in at
				// about 0.2 s and 0.7 s, and the third stays hidden.
				if(i < stars)
				{
					star.Star.SetActive(true);
					star.Star.transform.localScale = Vector3.zero;
					// Grows from zero to full size over 0.5 s with an overshoot, and the next star
					// waits the same 0.5 s.
					star.Star.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
					SoundController.Play(star.SoundType);
					yield return new WaitForSeconds(0.5f);
				}
			}
		}

		private void OnDisable()
		{
			// Stops a star animation that is still running, so a window disabled partway through
			// keeps its remaining stars hidden.
			StopAllCoroutines();
		}

		private void OnAuthWindowClosed(bool isLogined)
		{
			// Shares only when login succeeded and the device has a network; otherwise it
			// continues as if next had been pressed.
			if(isLogined && Application.internetReachability != NetworkReachability.NotReachable) {
				StartShare();
			}
			else {
				Handle();
			}
		}

		/// <summary>
		/// The next flag is true for the next button and the share path, and false for the close
		/// button; it reaches the map entry mode and the champion window.
		/// </summary>
		private void Handle(bool next = true)
		{
			_windowsController.CloseWindow(WindowType.LevelWin);
			// The rate-app window takes over the routing and calls OpenChampionOrMap from its own
			// callback, so the champion window or the map only opens directly when no rate window
			// was shown.
			if(!TryOpenRateWindow(next)) {
				OpenChampionOrMap(next);
			}
		}

		private void OpenChampionOrMap(bool next)
		{
			if(IsChampion()) {
				_windowsController.OpenWindow(WindowType.Champion, new ChampionWindowParams(next, -1));
			}
			else {
				MapEntryMode mapEntryMode = MapEntryMode.None;
				// Only when the just-won Normal level is the last opened one does the map get a
				// special entry mode: the arrow moves on to the opened level, and next also starts it.
				if (_gameParams.LevelType == LevelType.Normal 
				    && _gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel - 1 
					&& _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason) {
					// This applies only when the won level is the one just before the opened one
					// in the same season. For example, with opened level 5 in season 0 and a win
					// on level 4, close gives MoveToNextLevelButDontStart and next gives
					// MoveToNextLevelAndStart. A win on level 2 keeps None.
					mapEntryMode = !next ? MapEntryMode.MoveToNextLevelButDontStart : MapEntryMode.MoveToNextLevelAndStart;
				}
				_scenesController.LoadScene(SceneId.Map, new MapParams(mapEntryMode));
			}
		}

		private bool TryOpenRateWindow(bool next)
		{
			// Shown only if the app-rate button has never been pressed and this was the first win
			// of the level whose LevelNumber is 19.
			if (!ViralController.IsAppRatePressed() && _params.Result.IsFirstWin && _params.Result.levelWinData.LevelNumber == 19) {
				_windowsController.OpenWindow(WindowType.RateApp, new RateAppWindowParams(() => { OpenChampionOrMap(next); }));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true only when the friends best-score cache exists and no friend's score is
		/// strictly higher than the player's. A tie still counts, and an empty LevelInfo list also
		/// returns true; with no cache the player is never champion.
		/// </summary>
		private bool IsChampion()
		{
			int score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level);
			FriendsBestScore friendsBestScore = _socialController.GetFriendsBestScoreCache(_gameParams.Season, _gameParams.Level);
			if(friendsBestScore != null) {
				foreach(FriendsLevelInfo levelInfo in friendsBestScore.LevelInfo) {
					// Null friend entries are skipped rather than counted against the player.
					if(levelInfo != null && levelInfo.Score > score) {
						return false;
					}
				}
				return true;
			}
			else {
				return false;
			}
		}

		private void StartShare()
		{
			// Resources are freed before the post is built and sent.
			Resources.UnloadUnusedAssets();
			int levelNumber = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
			string message = LanguageController.GetText(LangElement.Post_LevelWin_Text);
			string picture = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());
			// Uses the same global level number as the title; the Russian title is the default
			// title and the AppTitle extra, and the English title overrides it for FB only.
			string titleRu = string.Format(LanguageController.GetText(LangElement.Post_LevelWin_Title, LangType.RU), levelNumber);
			string messageEn = LanguageController.GetText(LangElement.Post_LevelWin_Text, LangType.EN);
			string messageRu = LanguageController.GetText(LangElement.Post_LevelWin_Text, LangType.RU); 
			string titleEn = string.Format(LanguageController.GetText(LangElement.Post_LevelWin_Title, LangType.EN), levelNumber);
			// The constructor values are the defaults; the per-network sets below override the
			// link, message, title and picture for each network they name.
			PostWallData data = new PostWallData(message, titleRu, "https://apps.facebook.com/YOUR_APP_NAMESPACE", picture);
			data.LinkSet.Add(SocialNetworkType.FB, "https://apps.facebook.com/YOUR_APP_NAMESPACE");
			data.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/YOUR_APP_NAME");
			data.LinkSet.Add(SocialNetworkType.VK, "http://vk.com/appYOUR_APP_ID");
			data.TitleSet.Add(SocialNetworkType.FB, titleEn);
			data.MessageSet.Add(SocialNetworkType.FB, messageEn);
			data.MessageSet.Add(SocialNetworkType.OK, messageRu);
			data.MessageSet.Add(SocialNetworkType.VK, messageRu);
			data.PictureSet.Add(SocialNetworkType.FB, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.FB));
			data.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.OK));
			data.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.VK));
			data.AdditionalData.Add(AdditionalPostDataType.AppTitle, titleRu);
			// The window is blocked and loses focus before the post starts, and OnShareFinished
			// restores focus with the result.
			IndicationStart();
			HandleFocus(false);
			// The post's outcome arrives through OnShareFinished.
			_socialController.PostWall(data, OnShareFinished);
			_postWallData = data;
		}

		private void OnShareFinished(BaseResponse response)
		{
			// Only CODE_SUCCESS counts as success, and the boast analytics event is sent only
			// then.
			bool isSuccess = response.Code == BaseResponse.CODE_SUCCESS;
			HandleFocus(true, isSuccess);
			// The window moves on as if next had been pressed, whether the post succeeded or
			// failed.
			Handle();
			if(isSuccess) {
				AppAnalyticsGateway.SendBoastOfVictoryWallPostEvent();
			}
		}

		protected override void CloseButtonClick()
		{
			if(!_isUserCanCloseWindow) {
				return;
			}
			// Close routes like next but with next false, so a matching map entry moves the arrow
			// without starting the level.
			Handle(false);
		}

		private void NextButtonClick()
		{
			if (!_isUserCanCloseWindow) {
				return;
			}
			Handle();
		}

		private void RestartButtonClick()
		{
			if (!_isUserCanCloseWindow) {
				return;
			}
			_windowsController.CloseWindow(WindowType.LevelWin);
			// Restarts the same season, level and type as a start from the map; the window is
			// closed first.
			GameParams gameParams = new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, LevelStartCallType.FromMap);
			_scenesController.RestartScene(gameParams);
		}
	}
}
