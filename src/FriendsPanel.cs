/*
 * Drives a social panel through three states: an auth screen with login buttons, a loading screen
 * while a login runs, and a friends leaderboard for one season and level. Initialize stores the
 * season, level and two host callbacks. It subscribes to the social controller's login and
 * best-score events, then picks Friends or Auth from whether a network is currently active;
 * OnDestroy removes both subscriptions. A login click shows Loading and publishes a request, and
 * the login-finished event returns the panel to Friends on success or to Auth otherwise. In
 * Friends the leaderboard is drawn from cached scores first and redrawn when fresh scores arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class FriendsPanel : MonoBehaviour
{
    [Inject]
    private ISocialController _socialController;
    [Inject]
    private IWindowsController _windowsController;
    [Inject]
    private IAnalyticsController _analyticsController;
    [Inject]
    private IRewardsController _rewardsController;

    [SerializeField]
    private FriendsScrollPanel FriendsScrollPane;
    [SerializeField]
    private GameObject RuGroup;
    [SerializeField]
    private GameObject EnGroup;
    [SerializeField]
    private List<WasLoggedBeforeData> WasLoggedBeforeButtonsData = new List<WasLoggedBeforeData>();
    [SerializeField]
    private GameObject WasntLoggedBeforeGroup;
    [SerializeField]
    private GameObject WasLoggedBeforeGroup;
    [SerializeField]
    private List<GameObject> AuthRewardObjects = new List<GameObject>();
    /// <summary>
    /// Maps each State to the GameObject shown for it; every state passed to SwitchToState needs an
    /// entry, since GetStateData returns null for a missing one.
    /// </summary>
    [SerializeField]
    private List<StateData> StatesData = new List<StateData>();
    /// <summary>
    /// The hosting window; it decides both the analytics login reason and the invite reason.
    /// </summary>
    [SerializeField]
    private WindowType ParentWindow;

    /// <summary>
    /// Latest scores for _season and _level: the cache at first, then each event payload; when
    /// null, only the player is listed.
    /// </summary>
    private FriendsBestScore _friendsBestScore;
    private int _season;
    private int _level;
    private Action _onLoginStartedAction;
    private Action _onLoginFinishedAction;

    public void Initialize(int season, int level, Action onLoginStarted, Action onLoginFinished)
    {
        _season = season;
        _level = level;

        _onLoginStartedAction = onLoginStarted;
        _onLoginFinishedAction = onLoginFinished;

        _socialController.OnGetFriendsBestScore += OnGetFriendsBestScore;
        _socialController.OnLoginFinished += OnSocialLoginFinished;

        // SocialNetworkType.None means no network is logged in.
        bool isLogined = _socialController.GetCurrentType() != SocialNetworkType.None;

        State state = isLogined ? State.Friends : State.Auth;

        SwitchToState(state);
    }

    #region Social

    /// <summary>
    /// Posts an invite to the wall with Russian text whatever the current language, with a default
    /// link plus one link per network in LinkSet; no result callback is taken.
    /// </summary>
    private void StartShare()
    {
        string message = LanguageController.GetText(LangElement.Post_InviteWallForOK, LangType.RU);
        string img = PostWallPictures.GetWallPostPictureForOK();
        PostWallData data = new PostWallData(message, string.Empty, "https://apps.facebook.com/examplegame", img);
        data.LinkSet.Add(SocialNetworkType.FB, "https://apps.facebook.com/examplegame");
        data.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/examplegame");
        data.LinkSet.Add(SocialNetworkType.VK, "http://vk.com/app0000000");

        _socialController.PostWallNoCallback(data, Windows.AuthWindowCallReason.unknown);
    }

    #endregion

    #region Unity events

    private void FbButtonClick()
    {
        Login(SocialNetworkType.FB);
    }

    private void VkButtonClick()
    {
        Login(SocialNetworkType.VK);
    }

    private void OkButtonClick()
    {
        Login(SocialNetworkType.OK);
    }

    /// <summary>
    /// FB and VK open the invite-friends window through an event, OK shares a wall post instead,
    /// and with no network logged in nothing happens.
    /// </summary>
    private void InviteButtonClick()
    {
        SocialNetworkType type = _socialController.GetCurrentType();

        switch (type)
        {
            case SocialNetworkType.FB:
            case SocialNetworkType.VK:
                // Any parent other than LevelStart is reported as LevelWinWindow.
                InviteFriendsCallReason reason = ParentWindow == WindowType.LevelStart ? InviteFriendsCallReason.LevelStartWindow : InviteFriendsCallReason.LevelWinWindow;

                EventPublisher.Publish(new Events.InviteFriendsWindowRequested(reason: reason));
                break;
            case SocialNetworkType.OK:
                StartShare();
                break;
            default:
                break;
        }
    }

    #endregion

    #region SocialActions

    /// <summary>
    /// Offline, only the no-connection window opens and the state stays as it is. Otherwise the
    /// analytics reason is set for LevelStart and LevelWin parents, while other parents keep the
    /// earlier value. The panel then shows Loading, the host is told, and the login request goes
    /// out; the result arrives in OnSocialLoginFinished.
    /// </summary>
    private void Login(SocialNetworkType socialType)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _windowsController.OpenWindow(WindowType.NoConnection);
            return;
        }

        switch (ParentWindow)
        {
            case WindowType.LevelStart:
                _analyticsController.LoginCallReason = LoginCallReason.StartGameButton;
                break;
            case WindowType.LevelWin:
                _analyticsController.LoginCallReason = LoginCallReason.WinGameButton;
                break;
        }

        SwitchToState(State.Loading);

        if (_onLoginStartedAction != null)
        {
            _onLoginStartedAction();
        }

        EventPublisher.Publish(new Events.SocialLoginRequested(socialType));
    }

    private void SwitchToState(State state)
    {
        // Hides every state group first so the group of an earlier state does not stay visible
        // next to the new one.
        StatesData.ForEach(c => c.Group.SetActive(false));
        StateData data = GetStateData(state);
        data.Group.SetActive(true);

        switch (state)
        {
            case State.Auth:
                // A remembered last network selects the returning-player layout; otherwise the
                // first-time layout is shown.
                bool wasLoginBefore = UserDataHolder.GetLastSocialType() != SocialNetworkType.None;
                WasLoggedBeforeGroup.SetActive(wasLoginBefore);
                WasntLoggedBeforeGroup.SetActive(!wasLoginBefore);

                if (UserDataHolder.GetLastSocialType() == SocialNetworkType.None)
                {
                    bool isRu = LanguageController.CurrentLanguage == LangType.RU;
                    RuGroup.SetActive(isRu);
                    EnGroup.SetActive(!isRu);
                    // Reward hints show only while the controller reports that no login ever
                    // happened.
                    AuthRewardObjects.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
                }
                else
                {
                    // Only the button for the remembered network stays visible; for example, a
                    // last type of VK leaves just the VK entry shown.
                    WasLoggedBeforeButtonsData.ForEach(c => c.Button.SetActive(c.SocialType == UserDataHolder.GetLastSocialType()));
                }
                break;
            case State.Friends:
                // Cached scores are drawn at once. A fresh request goes out only when online and
                // logged in, and its reply comes back through OnGetFriendsBestScore, which
                // redraws.
                _friendsBestScore = _socialController.GetFriendsBestScoreCache(_season, _level);
                if (Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined())
                {
                    _socialController.GetFriendsBestScore(_season, _level);
                }
                SetupTop();
                break;
            default:
                break;
        }
    }

    private void OnSocialLoginFinished(LoginResponse loginResponse)
    {
        // The host callback runs before the state change, on success and failure alike.
        if (_onLoginFinishedAction != null)
        {
            _onLoginFinishedAction();
        }

        if (loginResponse.Code == BaseResponse.CODE_SUCCESS)
        {
            SwitchToState(State.Friends);
        }
        else
        {
            SwitchToState(State.Auth);
        }
    }

    #endregion

    private StateData GetStateData(State state)
    {
        return StatesData.FirstOrDefault(c => c.State == state);
    }

    private void OnDestroy()
    {
        _socialController.OnGetFriendsBestScore -= OnGetFriendsBestScore;
        _socialController.OnLoginFinished -= OnSocialLoginFinished;
    }

    #region Top

    private void OnGetFriendsBestScore(FriendsBestScore data)
    {
        _friendsBestScore = data;

        SetupTop();
    }

    private void SetupTop()
    {
        // The player row comes first, then one row per friend entry; a null score object or a null
        // LevelInfo leaves the player alone in the list.
        List<TopPersonData> personsData = new List<TopPersonData>();

        personsData.Add(GetPlayerData());

        if (_friendsBestScore != null)
        {
            if (_friendsBestScore.LevelInfo != null)
            {
                foreach (FriendsLevelInfo info in _friendsBestScore.LevelInfo)
                {
                    personsData.Add(GetFriendData(info.Uid, info.Score));
                }
            }
        }

        // Sorts by descending score: a player with 120 and friends with 300 and 80 gives 300, 120,
        // 80. List.Sort is not stable, so equal scores may come out in any order.
        personsData.Sort((x, y) =>
        {
            return y.Score.CompareTo(x.Score);
        });


        FriendsScrollPane.Initialize(personsData);
    }

    /// <summary>
    /// The score comes from local user data. Without a cached profile, the name, id and picture
    /// stay null, which TopPerson shows as a placeholder avatar and an empty name.
    /// </summary>
    private TopPersonData GetPlayerData()
    {
        TopPersonData playerData = new TopPersonData();
        playerData.PersonType = TopPersonType.Player;
        playerData.Score = UserDataHolder.GetScoreForLevel(_season, _level, false);

        SocialProfile profile = _socialController.GetCurrentCashedSocialProfile();
        if (profile != null)
        {
            playerData.Name = profile.Name;
            playerData.Id = profile.Uid;
            playerData.PictureUrl = profile.PictureUrl;
        }

        return playerData;
    }

    /// <summary>
    /// Profile data comes only from the friend cache; an unknown id leaves name, id and picture
    /// null but keeps the score.
    /// </summary>
    private TopPersonData GetFriendData(string id, int score)
    {
        TopPersonData friendData = new TopPersonData();
        friendData.PersonType = TopPersonType.Friend;
        friendData.Score = score;

        SocialProfile profile = _socialController.GetAppFriendSocialProfileFromCache(id);

        if (profile != null)
        {
            friendData.Name = profile.Name;
            friendData.Id = profile.Uid;
            friendData.PictureUrl = profile.PictureUrl;
        }

        return friendData;
    }

    #endregion

    [Serializable]
    private class StateData
    {
        public State State;
        public GameObject Group;
    }

    [Serializable]
    private class WasLoggedBeforeData
    {
        public SocialNetworkType SocialType;
        public GameObject Button;
    }

    private enum State
    {
        Auth,
        Loading,
        Friends
    }
}
