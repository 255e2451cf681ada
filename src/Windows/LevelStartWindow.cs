/*
 * Pre-level popup that shows the level number, best score, targets and animated earned stars, and
 * starts the level from the map. Data comes from the season, level and type in its params plus the
 * level task from the loading controller. The window is redrawn each time it regains focus. While
 * the friends panel runs a social login, the start button is ignored; with zero lives, a
 * cross-promo banner or the buy-lives window is shown instead of loading the game.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class LevelStartWindow : LevelStarTopWindow
    {
		public TaskPanel TaskPanel;
		
        [Inject]
        protected CrossPromoController _crossPromoController;

		private LevelStartWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
			_params = @params as LevelStartWindowParams;

			// Stored in a base-class field, since SetupTask reads its targets on every redraw.
			_levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);
			
			UpdateWindow();

            // The login callbacks toggle _isUserCanCloseWindow, which gates the start button.
            FriendsPanel.Initialize(_params.Season, _params.Level, OnSocialLoginStarted, OnSocialLoginFinished);
        }

        

        public override void OnClose()
        {
            base.OnClose();
        }

        public override void OnFocus()
        {
            base.OnFocus();
            // Redraws on regaining focus, so the star animation plays again.
            UpdateWindow();
        }

        private void OnSocialLoginStarted()
        {
            _isUserCanCloseWindow = false;
        }

        private void OnSocialLoginFinished()
        {
            _isUserCanCloseWindow = true;
        }

        private void StartButtonClick()
        {
            // Starting is ignored while a social login is in progress.
            if (!_isUserCanCloseWindow)
            {
                return;
            }

            if (UserDataHolder.GetLives() == 0)
            {
                // If no cached banner is shown, the lives window opens directly. Either way the
                // level is not loaded.
                if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoCallReason.BeforeLives))
                {
                    OpenLivesWindow();
                }

                return;
            }

            _scenesController.LoadScene(SceneId.Game, new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap));
        }

        private void OpenLivesWindow()
        {
            _windowsController.OpenWindow(WindowType.BuyLives, new BuyLivesWindowParams(LivesWindowCallReason.StartGame));
        }

        private void UpdateWindow()
        {
            var langText = LanguageController.GetText(LangElement.LevelStartWindow_Title);
            // The zero-based global index is shown one-based. For example, season 0 level 0 is
            // titled 1.
            var indexData = _params.Season * Constants.MAX_LEVEL_IN_SEASON + _params.Level;

            WindowTitle.SetText(string.Format(langText, indexData + 1));

			// The child named SocialPanel is hidden on every redraw.
			transform.Find("SocialPanel").gameObject.SetActive(false);
			
			var score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level, false);
            Score.SetText(string.Format(LanguageController.GetText(LangElement.LevelStartWindow_Score), score));
			
			SetupTask();
			
            StartCoroutine(AnimateStars());
        }

		private void SetupTask()
		{
			TaskPanel.Initialize(_levelTask.Targets);
		}

        private IEnumerator AnimateStars()
        {
            var starCount = UserDataHolder.GetStarsForLevel(_params.Season, _params.Level);

            // All stars are hidden first so the reveal always starts from an empty row.
            Stars.ForEach(c =>
            {
                c.Star.SetActive(false);
            });

            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < Stars.Count; i++)
            {
                var starData = Stars[i];

                // Only the first starCount stars are revealed; the rest stay hidden.
                if (i < starCount)
                {
                    starData.Star.SetActive(true);
                    starData.Star.transform.localScale = Vector3.zero;
                    // Each star grows from zero to full size over 0.5 seconds with an overshoot,
                    // and the loop waits 0.5 seconds before the next star.
                    starData.Star.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
                    SoundController.Play(starData.SoundType);
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        private void OnDisable()
        {
            // Stops the star animation when the window is disabled, so it does not resume later
            // mid-way.
            StopAllCoroutines();
        }
    }
}
