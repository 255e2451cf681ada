/*
 * Shows a three-entry top for one level, with the player and two friends or placeholders sorted by
 * score, and lets the player post the result to the wall of the current social network. The level
 * comes from ChampionWindowParams.Lvl when it is zero or more, otherwise from the game scene
 * params. Its task supplies the silver and gold scores used for placeholder entries. Initialize
 * subscribes to OnPostFinished and OnClose unsubscribes, so the two must stay paired. A finished
 * post restores focus and closes the window, which loads the map with an entry mode derived from
 * the level and Next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class ChampionWindowParams : BaseWindowParams
    {
        // Следующий уровень станет доступным?
        public bool Next;

        /// <summary>
        /// Flat level index across seasons; the default -1 means the level is read from the game
        /// scene params instead.
        /// </summary>
        public int Lvl;

        public ChampionWindowParams(bool next, int lvl = -1)
        {
            Next = next;
            Lvl = lvl;
        } 
    }
    
    public class ChampionWindow : SocialActivityWindow
    {

        public TopController TopController;
        
        public BaseAsyncIndication Indication;

        public GameObject ShareButtonGroup;
        public GameObject DisabledShareButtonGroup;
        
        [Inject]
        private ILevelLoadingController _levelLoadingController;
        [Inject]
        private SceneParamsRepository _sceneParamsRepository;
        [Inject]
        private IScenesController _scenesController;

        private ChampionWindowParams _params;

        /// <summary>
        /// Provides the Silver and Gold scores for placeholder entries in GetDummyData.
        /// </summary>
        private TaskData _levelTask;
        
        /// <summary>
        /// The data this window last posted, kept so OnPostFinished can tell its own post by
        /// reference.
        /// </summary>
        private PostWallData _postWallData;
        private GameParams _gameParams;


        public override void Initialize(BaseWindowParams @params)
        {
            // Subscribes before base.Initialize; a second Initialize without OnClose in between
            // would add a second handler.
            _socialController.OnPostFinished += OnPostFinished;

            base.Initialize(@params);

            _params = @params as ChampionWindowParams;

            ShareButtonGroup.SetActive(true);
            DisabledShareButtonGroup.SetActive(false);

            if (_params.Lvl >= 0)
            {
                // With N = MAX_LEVEL_IN_SEASON, Lvl = 2N + 4 gives season 2, level 4, started as a
                // normal level from the map.
                _gameParams = new GameParams(_params.Lvl / Constants.MAX_LEVEL_IN_SEASON, _params.Lvl % Constants.MAX_LEVEL_IN_SEASON, LevelType.Normal,LevelStartCallType.FromMap);
            }
            else
            {
                _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            }
            
            _levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season,_gameParams.Level, _gameParams.LevelType);

            SetupTop();

            _analytics.SendLevelChampionScreenViewEvent();
        }

        public override void OnClose()
        {
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }

        /// <summary>
        /// Builds the player entry plus exactly two more; slot i takes friend i from the cached
        /// best scores, or a placeholder when there is none.
        /// </summary>
        private void SetupTop()
        {
            List<TopPersonData> persons=new List<TopPersonData>();

            //ДАННЫЕ ИГРОКА
            persons.Add(GetPlayerData());
            
            FriendsBestScore score= _socialController.GetFriendsBestScoreCache(_gameParams.Season,_gameParams.Level);
            for (int i = 0; i < 2; i++)
            {
                // A null score, a null LevelInfo, or fewer than i + 1 entries all fall back to the
                // placeholder for slot i.
                bool flagIsFriendExist = score != null && score.LevelInfo!=null && i < score.LevelInfo.Count;
                //ЕСТЬ ДРУГ?
                if (flagIsFriendExist)
                {
                    //ДРУГ ЕСТЬ
                    persons.Add(GetFriendData(score.LevelInfo[i].Uid,score.LevelInfo[i].Score));
                }
                else
                {
                    //Заглушка
                    persons.Add(GetDummyData(i));
                }
            }
            
            // Sorts by score, highest first, so placeholders can rank above the player. For
            // example, player 1500, friend 2000 and gold placeholder 1800 give friend,
            // placeholder, player. List.Sort is unstable, so equal scores may come in either
            // order.
            persons.Sort((x, y) => y.Score.CompareTo(x.Score));
            TopController.Initialize(persons);

        }

        /// <summary>
        /// The score comes from saved progress; name, id and picture are set only when a cached
        /// profile exists.
        /// </summary>
        private TopPersonData GetPlayerData()
        {
            TopPersonData data=new TopPersonData();
            data.PersonType = TopPersonType.Player;
            data.Score = UserDataHolder.GetScoreForLevel(_gameParams.Season,_gameParams.Level);
           
            SocialProfile currentProfile = _socialController.GetCurrentCashedSocialProfile();
            if (currentProfile != null)
            {
                data.Name = currentProfile.Name;
                data.Id = currentProfile.Uid;
                data.PictureUrl = currentProfile.PictureUrl;
            }

            return data;
        }
        
        

        /// <summary>
        /// When no profile is found for the id, only the type and score are filled.
        /// </summary>
        private TopPersonData GetFriendData(string id, int score)
        {
            TopPersonData data = new TopPersonData();
            data.PersonType = TopPersonType.Friend;
            data.Score = score;
            SocialProfile profile = _socialController.GetFriendSocialProfile(id);
            if (profile != null)
            {
                data.Name = profile.Name;
                data.Id = profile.Uid;
                data.PictureUrl = profile.PictureUrl;
            }

            return data;
        }

        private TopPersonData GetDummyData(int index)
        {
            TopPersonData data=new TopPersonData();
            data.PersonType = TopPersonType.Dummy;
            // Slot 0 gets the task's Silver score and slot 1 its Gold score.
            data.Score = index == 0 ? _levelTask.Silver : _levelTask.Gold;
            return data;
        }

        /// <summary>
        /// Builds the post with per-network texts: English message and title for FB, Russian for OK
        /// and VK, each title formatted with the level number and score.
        /// </summary>
        private void ShareButtonClick()
        {
            Resources.UnloadUnusedAssets();
            
            // One-based level number, the reverse of the Initialize split plus one: season 2,
            // level 4 gives 2N + 5.
            int lvl = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
            int score = UserDataHolder.GetScoreForLevel(_gameParams.Season,_gameParams.Level);
            string message = LanguageController.GetText(LangElement.Post_Champion_Text);
            string picture = PostWallPictures.GetLevelChampionPicture(_socialController.GetCurrentType());

            string rutitle = LanguageController.GetText(LangElement.Post_Champion_Title,LangType.RU);
            string rulvltitle = string.Format(rutitle, lvl, score);
            
            string messageEN = LanguageController.GetText(LangElement.Post_Champion_Text, LangType.EN);
            string messageRU = LanguageController.GetText(LangElement.Post_Champion_Text, LangType.RU);

            string titleEN = LanguageController.GetText(LangElement.Post_Champion_Title, LangType.EN);
            string titleRU = LanguageController.GetText(LangElement.Post_Champion_Title, LangType.RU);

            string titleENlvl = string.Format(titleEN, lvl, score);
            string titleRUlvl = string.Format(titleRU, lvl, score);

            // The default message uses the current-language text, while the default title is the
            // formatted Russian one.
            PostWallData data = new PostWallData(message, rulvltitle, "https://fb.game.example/", picture);
            
            data.LinkSet.Add(SocialNetworkType.FB, "https://fb.game.example/");
            data.LinkSet.Add(SocialNetworkType.OK, "http://ok.game.example/");
            data.LinkSet.Add(SocialNetworkType.VK, "http://vk.game.example/"); 
            
            data.MessageSet.Add(SocialNetworkType.FB, messageEN);
            data.MessageSet.Add(SocialNetworkType.OK, messageRU);
            data.MessageSet.Add(SocialNetworkType.VK, messageRU);
            
            data.PictureSet.Add(SocialNetworkType.FB, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.FB));
            data.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.OK));
            data.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.VK));
            
            data.TitleSet.Add(SocialNetworkType.FB, titleENlvl);
            data.TitleSet.Add(SocialNetworkType.OK, titleRUlvl);
            data.TitleSet.Add(SocialNetworkType.VK, titleRUlvl);
            
            data.AdditionalData.Add(AdditionalPostDataType.AppTitle, rulvltitle);
            
            // Stored before posting so OnPostFinished can compare by reference.
            _postWallData = data;
            
            // Focus is handed off and the indication started around the post call; OnPostFinished
            // restores focus.
            HandleFocus(false);
            _socialController.PostWallNoCallback(data);
            Indication.ReportOperationStart();
        }

        private void OnPostFinished(bool result, PostWallData data)
        {
            // Any finished post reaches this handler, so reference equality with the stored data
            // marks whether it was this window's own post.
            bool isOwnPost = _postWallData != null && _postWallData == data;
            HandleFocus(true, isOwnPost);
            if (result)
            {
                // Analytics is sent only on success, but the window closes either way.
                _analytics.SendLevelChampionWallPost();
            }
            CloseWindow();
        }

        /// <summary>
        /// Hides the share buttons while the indication runs.
        /// </summary>
        protected override void IndicationStart()
        {
            ShareButtonGroup.SetActive(false);
        }

        /// <summary>
        /// Restores the share buttons and passes the outcome on to Indication.
        /// </summary>
        protected override void IndicationFinish(bool isSuccess)
        {
            ShareButtonGroup.SetActive(true);
            DisabledShareButtonGroup.SetActive(false);
            Indication.ReportOperationEnd(isSuccess);
        }

        /// <summary>
        /// Routes the close button through CloseWindow so the map scene is loaded as well.
        /// </summary>
        protected override void CloseButtonClick()
        {
            CloseWindow();
        }

        /// <summary>
        /// The map opens focused on a level only when this was the most recently opened normal
        /// level; the arrow moves on to the opened level, and Next also starts it.
        /// </summary>
        private void CloseWindow()
        {
            _windowsController.CloseWindow(WindowType.Champion);

            MapEntryMode mode = MapEntryMode.None;
            // For example, with opened level 5 in season 1, a normal level 4 in season 1 matches,
            // and Next then chooses MoveToNextLevelAndStart.
            if (_gameParams.LevelType == LevelType.Normal && _gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel-1 && _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason)
            {
                mode = _params.Next ? MapEntryMode.MoveToNextLevelAndStart : MapEntryMode.MoveToNextLevelButDontStart;
            }
            
            // The map is loaded in every case, with mode None when the level does not match.
            _scenesController.LoadScene(SceneId.Map, new MapParams(mode));
        }
    }
}
