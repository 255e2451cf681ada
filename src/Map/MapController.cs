/*
 * Drives the map scene. On startup it registers event handlers, reads the opened level and the
 * scene entry mode, and picks the season to show. Setting that season rebuilds the map. It also
 * starts a server sync and decides whether to show the bag, daily bonus or action window.
 * UpdateMap refreshes level states, arrow, camera offset, background, gift bags and tree buttons
 * from UserDataHolder. It runs on every valid season change and again, without moving the map,
 * after a successful sync. SceneInitialized is published once: after the sync or background
 * callbacks, or forced three seconds after Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Windows;
using Zenject;
using Object = UnityEngine.Object;

namespace Map
{
    public class MapController : IMapController, IInitializable, IDisposable, ITickable
    {
        private readonly MapView _view;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IMapMover _mapMover;
        private readonly ISocialController _socialController;
        private readonly IActionsController _actionsController;
        private readonly BackgroundLoadingController _backgroundLoadingController;
        private readonly OfferWallController _offerWallController;
        private readonly IWindowsController _windowsController;
        private readonly TreeData.ITree17DataController _treeDataController;

        /// <summary>
        /// Changed only through CurrentSeason, whose setter rebuilds the map; the private helpers
        /// read this field directly.
        /// </summary>
        private int _currentSeason;
        private MapEntryMode _mapEntryMode;
        /// <summary>
        /// Refreshed in Initialize and at the start of every UpdateMap, so level, arrow and mover
        /// setup see current progress.
        /// </summary>
        private OpenedLevelData _openedLevelData;
        /// <summary>
        /// Guards TryToPublishSceneInitializedEvent so SceneInitialized is published at most once.
        /// </summary>
        private bool _isSceneInitializedPublished;

        public MapController(
            MapView view,
            SceneParamsRepository sceneParamsRepository,
            IMapMover mapMover,
            ISocialController socialController,
            IActionsController actionsController,
            BackgroundLoadingController backgroundLoadingController,
            OfferWallController offerWallController,
            IWindowsController windowsController,
            TreeData.ITree17DataController treeDataController)
        {
            _view = view;
            _sceneParamsRepository = sceneParamsRepository;
            _mapMover = mapMover;
            _socialController = socialController;
            _actionsController = actionsController;
            _backgroundLoadingController = backgroundLoadingController;
            _offerWallController = offerWallController;
            _windowsController = windowsController;
            _treeDataController = treeDataController;
        }

        public int CurrentSeason
        {
            get
            {
                return _currentSeason;
            }
            set
            {
                // An index outside 0..MAX_SEASON_COUNT-1 is ignored without an update. A valid
                // value rebuilds the map even if it equals the current one.
                if ((value < 0) || (value >= Constants.MAX_SEASON_COUNT))
                {
                    return;
                }

                _currentSeason = value;

                UpdateMap();
            }
        }

        #region Initialization

        public void Initialize()
        {
            // Every handler type added here is removed in Dispose; a new handler has to be added
            // to both lists.
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.SwitchToMenu>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenSettingsWindow>();
            EventSubscriptions.Add<EventHandlers.GameEventHandlers.UpdateCoins>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenQuestWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenAdWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenPostcardsWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenMailWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.HandleLevelClick>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.ChangeSeason>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.ShowComingSoonButton>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.ShowClosedSeasonMessage>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenClouds>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.TrySyncAfterAuth>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenInviteWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.UpdateMapControlsWhenSocialLoginFinished>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.OpenOfferWallWindow>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.HideViralQuestButton>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.LoadTreeSceneButton>();
            EventSubscriptions.Add<EventHandlers.Tree.TreeOpenQuestsHandler>();
            EventSubscriptions.Add<EventHandlers.MapEventHandlers.HandleApplicationUnpaused>();

            _backgroundLoadingController.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
            _socialController.OnServerSyncFinished += OnSyncFinished;
            _socialController.OnMessageAccepted += OnMessageAccepted;

            // Read before CurrentSeason is set below, because that setter runs UpdateMap, which
            // needs this data.
            _openedLevelData = UserDataHolder.GetOpenedLevel();

            var sceneParams = _sceneParamsRepository.GetParams<MapParams>(SceneId.Map);
            _mapEntryMode = sceneParams.Mode;

            // Limits are computed before the first MoveToPosition, which the CurrentSeason
            // assignment below triggers through SetupMapMover.
            _mapMover.CalculateLimits();
            TrySync();

            // A LastPlayedSeason of -1 or lower means no season was recorded, so the opened season
            // is used. With -1 recorded and opened season 2, season 2 is shown.
            var seasonIndex = (UserDataHolder.LastPlayedSeason <= -1) ? UserDataHolder.GetOpenedLevel().OpenedSeason : UserDataHolder.LastPlayedSeason;
            CurrentSeason = seasonIndex;

            if (_mapEntryMode == MapEntryMode.SwitchToNextSeason)
            {
                // Cleared after the map was already built for this season, so later map updates
                // position by the opened level, not the last played one.
                UserDataHolder.LastPlayedSeason = -1;
                UserDataHolder.LastPlayedLevel = -1;

                _mapMover.SwitchSeason(true);
            }

            // Определяем, надо ли открывать окно с действием, бонусом или мешком
            var day = UserDataHolder.GetEverdayGiftData();
            var starsCount = UserDataHolder.GetStarsForSeason(seasonIndex);
            // Integer division gives the newest bag earned. With fewer stars than STARS_PER_BAG
            // the index is -1 and no bag window opens. With exactly 2*STARS_PER_BAG stars it is 1.
            var bagIndex = (starsCount/Constants.STARS_PER_BAG) - 1;
            // Builds a diagnostic dump of every bag flag for every season and logs it as a
            // warning; nothing below reads it.
            var bagsString = "Bags:";
            for (int season = 0; season < Constants.MAX_SEASON_COUNT; ++season)
            {
                bagsString += $"\nseason #{season:D2}:";
                for (int i = 0; i < Constants.MAX_BAGS; ++i)
                {
                    bagsString += $"{UserDataHolder.CheckBag(season, i)}, ";
                }
            }
            Debug.LogWarning(bagsString);

            // No startup window opens until the map tutorial is passed.
            if (_treeDataController.IsTutorPassed(Tree.TutorType.Map, SceneId.Map))
            {
                if ((bagIndex >= 0) && !UserDataHolder.CheckBag(seasonIndex, bagIndex))
                {
                    // The arrow's pending callback is cleared before the window opens.
                    _view.Arrow.RemoveCallback();

                    _windowsController.OpenWindow(WindowType.OpenBag, new OpenBagWindow.OpenBagWindowParams(seasonIndex, starsCount, bagIndex, () =>
                    {
                        // When the bag window closes, a non-negative daily gift day opens the
                        // daily bonus window; otherwise the action window opens and passes
                        // OnArrowMoveComplete on.
                        if (day < 0)
                        {
                            _actionsController.TryOpenActionWindow(ActionWindowCallReason.AppStart, OnArrowMoveComplete);
                        } else
                        {
                            _windowsController.OpenWindow(WindowType.DailyBonus, new DailyBonusWindowParams(day));
                        }
                    }));
                }
                else if (_mapEntryMode != MapEntryMode.SwitchToNextSeason) // при этом всём не надо открывать подарок и действие, необходимо подождать, когда закончится переход на новый сезон
                {
                    // Skipped while switching to the next season, because the windows must wait
                    // for the transition to finish.
                    TryOpenActionWindow();
                }
            }

            _mapMover.InitializeClouds();
            UpdateMailMessages();
            UpdateInviteButton();
            UpdateMailButton();
            // Must run before UpdateViralQuestButton, which reads this button's activeSelf to
            // place the viral button.
            _view.TopRightButtons.OfferWallButton.SetActive(_offerWallController.IsOfferWallReady());
            UpdateViralQuestButton();
            // The view hosts the coroutine. This forced publish covers the case where the sync and
            // background callbacks never publish.
            _view.StartCoroutine(InitializingCorotine());
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.SwitchToMenu>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenSettingsWindow>();
            EventSubscriptions.Remove<EventHandlers.GameEventHandlers.UpdateCoins>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenQuestWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenAdWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenPostcardsWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenMailWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.HandleLevelClick>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.ChangeSeason>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.ShowComingSoonButton>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.ShowClosedSeasonMessage>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenClouds>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.TrySyncAfterAuth>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenInviteWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.UpdateMapControlsWhenSocialLoginFinished>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.OpenOfferWallWindow>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.HideViralQuestButton>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.LoadTreeSceneButton>();
            EventSubscriptions.Remove<EventHandlers.Tree.TreeOpenQuestsHandler>();
            EventSubscriptions.Remove<EventHandlers.MapEventHandlers.HandleApplicationUnpaused>();

            // Unsubscribes the same three events hooked in Initialize.
            _socialController.OnServerSyncFinished -= OnSyncFinished;
            _socialController.OnMessageAccepted -= OnMessageAccepted;
            _backgroundLoadingController.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
        }

        #endregion
        #region MonoBehaviour methods

        public void Tick()
        {
            // A press anywhere on screen drops the arrow's pending callback.
            if (Input.GetMouseButtonDown(0))
            {
                _view.Arrow.RemoveCallback();
            }
        }

        #endregion
        #region API data

        public void ShowComingSoonMessage(bool value)
        {
            // The group follows value, while the two messages are swapped every time;
            // ShowClosedSeasonMessage mirrors this with the other message and button text.
            _view.ComingSoonGroup.SetActive(value);

            _view.ComingSoonMessage.gameObject.SetActive(true);
            _view.ClosedSeasonMessage.gameObject.SetActive(false);

            _view.ComingSoonButton.SetText(LanguageController.GetText(LangElement.ComingSoonButton));
        }

        public void ShowClosedSeasonMessage(bool value)
        {
            _view.ComingSoonGroup.SetActive(value);

            _view.ComingSoonMessage.gameObject.SetActive(false);
            _view.ClosedSeasonMessage.gameObject.SetActive(true);

            _view.ComingSoonButton.SetText(LanguageController.GetText(LangElement.ClosedSeasonButton));
        }

        public void UpdateMap(bool isSetupMapMover = true)
        {
            // Must come first: InitializeLevels, SetupArrow and SetupMapMover all read
            // _openedLevelData.
            _openedLevelData = UserDataHolder.GetOpenedLevel();

            InitializeLevels();
            SetupArrow();

            // Passed as false after a sync, so the map is refreshed without jumping the camera.
            if (isSetupMapMover)
            {
                SetupMapMover();
            }

            UpdateBackground();
            RefreshGiftsBags();

            UpdateTreeButtons();
        }

        private void UpdateTreeButtons()
        {
            // первый сезон открыт
            var isFirstSeasonOpened = UserDataHolder.IsSeasonOpened(0);
            // Tree controls depend only on whether season 0 is open, not on the shown season.
            _view.TreeButton.SetActive(isFirstSeasonOpened);
            _view.TreeQuestsButton.SetActive(isFirstSeasonOpened);
            _view.TreeTutor.SetActive(isFirstSeasonOpened);
        }

        public void UpdateViralQuestButton()
        {
            // Reading AlreadyCompleted from the dictionary's indexer throws if CheckViralQuest
            // leaves that key out.
            Dictionary<ViralQuestType, bool> isViralQuestCompleted = ViralController.CheckViralQuest();

            // Показ кнопки
            _view.TopRightButtons.ViralButton.SetActive(!isViralQuestCompleted[ViralQuestType.AlreadyCompleted]);

            // Смещение кнопки
            var buttons = _view.TopRightButtons;
            // The viral button moves to TopY when the offer wall button is hidden and sits at
            // BottomY below it when shown.
            buttons.ViralButton.transform.localPosition = buttons.ViralButton.transform.localPosition.SetY(
                    !buttons.OfferWallButton.activeSelf ? buttons.TopY : buttons.BottomY);
        }

        #endregion
        #region API commands (clicked in view)

        public void TrySync()
        {
            // Returns without starting when offline, when the player never logged in, or when a
            // sync is already running. Otherwise the result arrives in OnSyncFinished.
            if ((Application.internetReachability == NetworkReachability.NotReachable) ||
                !_socialController.WasLoginedBefore() || _socialController.IsSyncStarted())
            {
                return;
            }

            _view.AsyncIndication.IsStart = false;
            _view.AsyncIndication.ReportOperationStart();
            _socialController.StartSync();
        }

        #endregion
        #region Initialization methods

        public void UpdateInviteButton()
        {
            // The invite button is hidden every time.
            _view.InviteButton.SetActive(false);
        }

        public void UpdateMailButton()
        {
            // Mail is enabled for every network type except OK; the disabled group is shown in its
            // place.
            var isMailButtonEnabled = (_socialController.GetCurrentType() != SocialNetworkType.OK);

            _view.MailButtonGroup.SetActive(isMailButtonEnabled);
            _view.MailButtonDisabledGroup.SetActive(!isMailButtonEnabled);
        }

        private IEnumerator InitializingCorotine() {
            yield return new WaitForSeconds(3f);
            TryToPublishSceneInitializedEvent(isForcePublish: true);
        }

        #endregion
        #region Html5 init

        /// <summary>
        /// Unforced calls wait while a sync runs. Example: the background arrives mid-sync and
        /// nothing is published; sync then finishes and the event is published; the three-second
        /// forced call finds the flag set and returns.
        /// </summary>
        private void TryToPublishSceneInitializedEvent(bool isForcePublish = false) {
            if (_isSceneInitializedPublished) {
                return;
            }

            if (_socialController.IsSyncStarted() && !isForcePublish) {
                return;
            }
            _isSceneInitializedPublished = true;
            EventPublisher.Publish(new Events.SceneInitialized());
        }
        #endregion

        #region Try actions window open

        private void TryOpenActionWindow()
        {
            // One-shot flag, cleared before any window opens so the window appears once per app
            // start.
            if (UserDataHolder.IsNeedOpenActionWindowAtStart)
            {
                _view.Arrow.RemoveCallback();
                UserDataHolder.IsNeedOpenActionWindowAtStart = false;
                var day = UserDataHolder.GetEverdayGiftData();
                // A negative day means no daily gift is due, so the action window is tried
                // instead.
                if (day < 0)
                {
                    _actionsController.TryOpenActionWindow(ActionWindowCallReason.AppStart);
                } else {
                    _windowsController.OpenWindow(WindowType.DailyBonus, new DailyBonusWindowParams(day));
                }
            }
        }
        #endregion
        #region Event handlers

        private void OnMessageAccepted(InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
        {
            UpdateMailMessages();
        }

        private void OnSyncFinished(bool result)
        {
            // The indicator is closed whether or not the sync succeeded.
            _view.AsyncIndication.ReportOperationEnd(result);

            if (result)
            {
                // Only a successful sync reloads map data, after any season transition ends.
                _view.StartCoroutine(WaitForSeasonChanged());
                UpdateMailMessages();
            }

            // A publish attempt follows both success and failure.
            TryToPublishSceneInitializedEvent();
        }

        private IEnumerator WaitForSeasonChanged()
        {
            // Polls once per frame until the mover finishes changing season, then refreshes
            // without moving the map.
            while (_mapMover.IsSeasonChanging)
            {
                yield return new WaitForEndOfFrame();
            }

            UpdateMap(false);
        }

        #endregion
        #region Client logic

        private void UpdateMailMessages()
        {
            var count = _socialController.GetTotalMessagesCount();

            _view.MailMessagesCount.SetText(count.ToString());
            _view.MailMessagesGroup.SetActive(count > 0);
        }

        private void SetupMapMover()
        {
            var offset = 0f;

            // For a season before the opened one, the camera goes to the last played level, or to
            // level index 20 when none is recorded. For later seasons the offset stays 0.
            if (_currentSeason < _openedLevelData.OpenedSeason)
            {
                var level = UserDataHolder.LastPlayedLevel != -1 ? UserDataHolder.LastPlayedLevel : 20;
                offset = _view.Levels[level].MapOffset;
            }
            else if (_currentSeason == _openedLevelData.OpenedSeason)
            {
                // In the opened season the last played level wins over the opened level. With no
                // record and opened level 7, level 7's offset is used.
                var level = UserDataHolder.LastPlayedLevel != -1 ? UserDataHolder.LastPlayedLevel : _openedLevelData.OpenedLevel;
                offset = _view.Levels[level].MapOffset;
            }

            _mapMover.MoveToPosition(offset);
        }

        private void SetupArrow()
        {
            // The arrow is visible only in the opened season.
            _view.Arrow.gameObject.SetActive(_openedLevelData.OpenedSeason == CurrentSeason);

            // Если заходим в игру впервые, то запрещаем анимированный переход стрелочки.
            if ((_mapEntryMode == MapEntryMode.None) || (_mapEntryMode == MapEntryMode.SwitchToNextSeason))
            {
                // Snaps straight to the opened level, with no movement and no callback.
                _view.Arrow.SetToPosition(_view.Levels[UserDataHolder.GetOpenedLevel().OpenedLevel].LevelController.transform.localPosition);
            }
            else
            {
                // Animated entry starts the arrow at the previous level and moves it to the opened
                // one; at level 0 it starts on the opened level.
                _view.Arrow.SetToPosition(_view.Levels[Mathf.Max(_openedLevelData.OpenedLevel - 1, 0)].LevelController.transform.localPosition);

                // Only MoveToNextLevelAndStart clicks the opened level when the arrow arrives;
                // other animated modes just move it.
                Action moveCallback = (_mapEntryMode == MapEntryMode.MoveToNextLevelAndStart) ? OnArrowMoveComplete : (Action)null;
                _view.Arrow.MoveToPosition(_view.Levels[_openedLevelData.OpenedLevel].LevelController.transform.localPosition, moveCallback);

                // сбрасываем тип входа в сцену
                _mapEntryMode = MapEntryMode.None;
            }
        }

        private void OnArrowMoveComplete()
        {
            LevelClick(_openedLevelData.OpenedLevel);
        }

        private void UpdateBackground()
        {
            _backgroundLoadingController.RequestSeasonBackground(_currentSeason);
        }

        private void InitializeLevels()
        {
            // Earlier seasons mark every level Available and later ones every level Unavailable.
            // In the opened season, with opened level 3, levels 0–2 are Available, 3 is Current
            // and 4 onward are Unavailable.
            if (CurrentSeason < _openedLevelData.OpenedSeason)
            {
                InitializeLevels(LevelState.Available);
            }
            else if (CurrentSeason > _openedLevelData.OpenedSeason)
            {
                InitializeLevels(LevelState.Unavailable);
            }
            else
            {
                for (var i = 0; i < _view.Levels.Count; ++i)
                {
                    // This default is overwritten by one of the three branches below.
                    var levelState = LevelState.Unavailable;

                    if (i < _openedLevelData.OpenedLevel)
                    {
                        levelState = LevelState.Available;
                    }
                    else if (i > _openedLevelData.OpenedLevel)
                    {
                        levelState = LevelState.Unavailable;
                    }
                    else
                    {
                        levelState = LevelState.Current;
                    }

                    _view.Levels[i].LevelController.Initialize(CurrentSeason, i, levelState, LevelClick);
                }
            }
        }

        private void InitializeLevels(LevelState levelState)
        {
            for (var i = 0; i < _view.Levels.Count; ++i)
            {
                _view.Levels[i].LevelController.Initialize(CurrentSeason, i, levelState, LevelClick);
            }
        }

        private void LevelClick(int level)
        {
            // The season is read at click time, so it matches whichever season is shown then.
            EventPublisher.Publish(new Events.MapEvents.LevelClicked(CurrentSeason, level));
        }

        #endregion
        #region Events

        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData data)
        {
            _view.Background.SetSprite(data, 0);
            // The background uses the first sprite of the downloaded collection and gets the
            // vertex-color blend shader before unused assets are unloaded.
            _view.Background.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");
            Resources.UnloadUnusedAssets();
            // The background arriving is one of the triggers for the scene-initialized event.
            TryToPublishSceneInitializedEvent();
        }

        private void RefreshGiftsBags()
        {
            // Every bag gets the shown season and that season's star total.
            var starsCount = UserDataHolder.GetStarsForSeason(_currentSeason);

            foreach (var bag in _view.GiftsBags)
            {
                bag.SetCurrentStars(_currentSeason, starsCount);
            }
        }

        #endregion
    }
}
