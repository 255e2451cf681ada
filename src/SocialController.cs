/*
 * Drives social-network login and the friend messaging built on it, and keeps the signed-in user,
 * friend lists and pending lives messages in memory for the rest of the game. Login runs as a
 * chain of callbacks. The network login comes first, then a coroutine that waits for asset
 * unloading, then the in-app friends fetch and the invitable friends fetch. A server sync then
 * rebuilds pending requests and responses before the result is saved and reported. Each failure
 * along that chain goes to OnLoginQueryFailed, which may log out first. Posting, inviting and app
 * requests share one pattern: act at once when logged in, otherwise open the authorization window,
 * log in, and retry.
 */
using DG.Tweening;
using Facebook.Unity.Mobile.Android;
using Prime31;
using ServerDataModel;
using Soomla.Store;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Implements Zenject's IInitializable, so the container calls Initialize after construction. Until
/// Initialize runs, the saved social data and the request and response dictionaries are null, so
/// Login and the messaging methods must not be called before it.
/// </summary>
public class SocialController : IInitializable, ISocialController
{
    /// <summary>
    /// Local result codes that this class writes into responses it builds itself. They let callers
    /// tell a missing connection, a user cancel or a rejected second sync apart from codes returned
    /// by the network layer or the server.
    /// </summary>
    public const int CODE_NO_INTERNET = -99;
    public const int CODE_USER_CANCEL = -101;
    public const int CODE_ALREADY_SYNC = -103;

    private readonly SocialView _view;
    private readonly AsyncProcessor _asyncProcessor;
    private readonly ServerController _serverController;
    private readonly IIntegrationController _integrationController;
    private readonly IAnalyticsController _analyticsController;
    private readonly IWindowsController _windowsController;
    private readonly FBStatController _fbStatController;

    public event Action OnLogoutFinished;
    public event Action<bool, PostWallData> OnPostFinished;
    public event Action<bool, InviteData> OnInviteFinished;
    public event Action<bool> OnInviteWindowFinished;
    public event Action<bool, InviteData> OnAppRequestFinished;
    public event Action<int, bool> OnConsumeMessageFinished;
    public event Action<bool> OnConsumeMessagePackFinished;
    public event Action<bool, InviteData> OnGetCoinsFromFriendFinished;
    public event Action<bool> OnServerSyncFinished;
    public event Action<LoginResponse> OnLoginFinished;
    public event Action<InviteData, PostMessageType, bool> OnSendMessageFinished;
    public event Action<InviteData, PostMessageType, bool, bool> OnMessageAccepted;
    public event Action<FriendsBestScore> OnGetFriendsBestScore;

    /// <summary>
    /// Pending incoming requests from the last server sync, keyed by message type, with each list
    /// holding the ppid values of the mail items. The whole dictionary is rebuilt on every sync and
    /// trimmed as requests are accepted.
    /// </summary>
    public Dictionary<PostMessageType, List<string>> Requests
    {
        get { return this._requests; }
    }
    /// <summary>
    /// Same shape as Requests, but for responses such as received lives and gifts.
    /// FireOnMessageAccepted removes entries from it once they are claimed.
    /// </summary>
    public Dictionary<PostMessageType, List<string>> Responses
    {
        get { return this._responses; }
    }
    /// <summary>
    /// Returns the live list, not a copy. A sync replaces the list with a new instance, so a
    /// reference held across a sync stops seeing updates.
    /// </summary>
    public List<string> AlreadyRequestedLives
    {
        get { return this._alreadyRequestedLives; }
    }

    /// <summary>
    /// Ids of friends who were asked for lives and whose countdown has not yet run out. It is
    /// filled from the sync response and extended whenever a lives message is sent.
    /// </summary>
    public List<string> _alreadyRequestedLives = new List<string>();

    private Dictionary<PostMessageType, List<string>> _requests;
    private Dictionary<PostMessageType, List<string>> _responses;
    /// <summary>
    /// Friends who already play the game, as returned by the network. After login the cache
    /// container holds this same list reference, so clearing it on logout also empties the cached
    /// list.
    /// </summary>
    private List<SocialProfile> _appFriends = new List<SocialProfile>();
    /// <summary>
    /// Friends who can be invited. Entries matching app friends are filtered out when the list is
    /// filled during login.
    /// </summary>
    private List<SocialProfile> _invitableFriends = new List<SocialProfile>();

    /// <summary>
    /// Persisted identity of the last login: type, user id, name, picture and token. Logout sets
    /// Type back to None but keeps UserId, which is why WasLoginedBefore and NeverLoginedBefore can
    /// give different answers.
    /// </summary>
    private SocialData _socialData;
    private SocialProfile _userProfile;
    /// <summary>
    /// Not read or written by any member of this class.
    /// </summary>
    private bool socialProfileChanged;
    /// <summary>
    /// Set by Login when sync is requested, so a second sync login is rejected with
    /// CODE_ALREADY_SYNC. OnSyncFinished clears it again.
    /// </summary>
    private bool _isSyncStarted;

    /// <summary>
    /// Each flag is set once its friends fetch in the login chain succeeds. Nothing in this class
    /// resets them, including Logout.
    /// </summary>
    private bool _isAppFriendsReceived;
    private bool _isInvFriendsReceived;

    /// <summary>
    /// Disk-backed cache of app friends and friends' best scores. It is read in Initialize, so
    /// cached data is available before any login.
    /// </summary>
    private SocialDataHolder _socialDataHolder = new SocialDataHolder();

    public SocialController(SocialView view, AsyncProcessor asyncProcessor, ServerController serverController, IIntegrationController integrationController,
        IAnalyticsController analyticsController,IWindowsController windowsController, FBStatController fbStatController)
    {
        this._view = view;
        this._asyncProcessor = asyncProcessor;
        this._serverController = serverController;
        this._integrationController = integrationController;
        this._analyticsController = analyticsController;
        this._windowsController = windowsController;
        this._fbStatController = fbStatController;
        // Static access point. Each construction overwrites it, so it always points to the most
        // recently built instance.
        Instance = this;
    }

    public static SocialController Instance { get; private set; }

    public void Initialize()
    {
        // Registers the global logout, login and lives-reward handlers once, when the controller
        // starts.
        EventSubscriptions.Add<EventHandlers.LogoutSocial>();
        EventSubscriptions.Add<EventHandlers.LoginSocial>();
        EventSubscriptions.Add<EventHandlers.ShowRewardWindowForLivesFromFriends>();
        // Loads the saved login, so WasLoginedBefore, GetCurrentType and StartSync work before any
        // new login.
        this._socialData = PlayerPrefsSaver.ReadSocialData();
        this._socialDataHolder.ReadData();
        // The dictionaries are created here rather than at declaration. GetTotalMessagesCount
        // checks them for null so it can be called before this runs.
        this._requests = new Dictionary<PostMessageType, List<string>>();
        this._responses = new Dictionary<PostMessageType, List<string>>();
        // Reads the localized text for the web view's close button; Login reads it again so later
        // language changes are picked up.
        WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.Close);
    }

    /// <summary>
    /// Starts the login chain for the given network, and the callback receives the final
    /// LoginResponse on success or failure. With sync true the chain is a silent refresh:
    /// OnLoginFinished is not raised, only the callback runs. A failure in sync mode also skips the
    /// logout that OnLoginQueryFailed can perform.
    /// </summary>
    public void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false)
    {
        // Published before any checks, so a start event is also sent for logins that fail at once
        // for lack of internet.
        EventPublisher.Publish(new Events.SocialLoginStarted());
        WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.Close);
        if (this.IsInternet())
        {
            if (sync)
            {
                // A sync that is already running makes this call fail at once with
                // CODE_ALREADY_SYNC. The rejection goes through the same failure path as a network
                // error, so the callback still runs.
                if (_isSyncStarted)
                {
                    var resp = new LoginResponse { Text = "syncronization already started", Code = CODE_ALREADY_SYNC };
                    Debug.Log("syncronization already started");
                    this.OnLoginQueryFailed(callback, resp, sync);
                    return;
                }
                else
                {
                    this._isSyncStarted = true;
                }
            }

            // The form-open analytics event fires only when no network type is saved, that is, on
            // a first login or on one that follows a logout.
            if (!this.WasLoginedBefore())
            {
                this._analyticsController.SendAuthOpenFormEvent(type);
            }

            // The network layer receives only the chosen network. Its result enters the chain
            // through OnNetworkLoginFinished.
            LoginOptions options = new LoginOptions { SocialNetwork = type };
            this._integrationController.Login(options, response =>
                this.OnNetworkLoginFinished(response, callback, sync));
        }
        else
        {
            var resp = new LoginResponse { Text = "No internet", Code = CODE_NO_INTERNET };
            this.OnLoginQueryFailed(callback, resp, sync);
        }
    }

    /// <summary>
    /// Two-letter tag for the saved network type. It returns an empty string when the type is None
    /// or is not one of the three listed networks.
    /// </summary>
    public string GetCurrentSocialPrefix()
    {
        switch (this.GetCurrentType())
        {
            case SocialNetworkType.FB:
                return "fb";
            case SocialNetworkType.OK:
                return "ok";
            case SocialNetworkType.VK:
                return "vk";
        }

        return string.Empty;
    }

    private void SendFirstLoginEvent()
    {
    }

    public bool IsAppFriendsReceived()
    {
        return this._isAppFriendsReceived;
    }

    public bool IsInvFriendsReceived()
    {
        return this._isInvFriendsReceived;
    }

    /// <summary>
    /// Runs the first-login check against the saved user id before the coroutine starts, since that
    /// id is rewritten only at the end of the chain.
    /// </summary>
    private void OnNetworkLoginFinished(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
    {
        if (this.NeverLoginedBefore())
        {
            this.SendFirstLoginEvent();
        }

        this._asyncProcessor.StartCoroutine(this.LoginCoroutine(loginResponse, callback, sync));
    }

    /// <summary>
    /// Frees unused assets and waits one extra frame before the friends requests start. The
    /// connection is checked again because it may have dropped during the network login. If it did,
    /// even a successful login response is rewritten to CODE_NO_INTERNET.
    /// </summary>
    IEnumerator LoginCoroutine(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
    {
        yield return Resources.UnloadUnusedAssets();
        yield return null;
        if (this.IsInternet())
        {
            if (loginResponse.Code == BaseResponse.CODE_SUCCESS)
            {
                GetFriendsOptions inAppOptions = new GetFriendsOptions();
                inAppOptions.InApp = true;

                
                // First of two friend fetches. Its handler starts the invitable fetch, so both
                // lists are filled before the server sync runs.
                this.GetFriends(inAppOptions, inAppFriends => this.OnGetAppFriendsFinished(inAppFriends, callback, loginResponse, sync));
                // Logged as soon as the first fetch is issued, so it is recorded even if a later
                // step of the chain fails.
                _fbStatController.LogCompletedRegistrationEvent(this.GetCurrentType());
                
            }
            else
            {
                this.OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            loginResponse.Code = CODE_NO_INTERNET;
            this.OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    /// <summary>
    /// Stores the in-app friends and writes them to the disk cache before asking for invitable
    /// friends. A failure code from the network replaces the login response's code, so the caller
    /// sees why the chain stopped.
    /// </summary>
    private void OnGetAppFriendsFinished(FriendsListResponse friendsListResponse, Action<LoginResponse> callback,
        LoginResponse loginResponse, bool sync = false)
    {
        if (this.IsInternet())
        {
            if (friendsListResponse.Code == BaseResponse.CODE_SUCCESS)
            {
                this._analyticsController.SendGetFriendsInAppEvent(this.GetCurrentType());
                // The response list itself is kept, and the cache container receives the same
                // reference.
                this._appFriends = friendsListResponse.FriendsList; 
                _socialDataHolder.Container.AppFriends = _appFriends;
                _socialDataHolder.WriteData();

                // only invitable friends
                GetFriendsOptions options = new GetFriendsOptions();
                options.InApp = false;
                this.GetFriends(options, invFriends => this.OnGetInvFriendsFinished(invFriends, callback, loginResponse, sync));
                this._isAppFriendsReceived = true;
            }
            else
            {
                loginResponse.Code = friendsListResponse.Code;
                this.OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            loginResponse.Code = CODE_NO_INTERNET;
            this.OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    /// <summary>
    /// Second fetch of the chain. On success it trims the invitable list, takes the user's profile,
    /// and hands over to RefreshData for the server sync. On failure the network code replaces the
    /// login code and the chain ends.
    /// </summary>
    private void OnGetInvFriendsFinished(FriendsListResponse invFriends, Action<LoginResponse> callback,
        LoginResponse loginResponse, bool sync = false)
    {
        if (this.IsInternet())
        {
            if (invFriends.Code == BaseResponse.CODE_SUCCESS)
            {
                this._analyticsController.SendGetAllFriendsEvent(this.GetCurrentType());
                // Drops invitable entries whose Uid matches an app friend, so a friend who already
                // plays is not offered as an invite. The response list is edited in place and then
                // kept as _invitableFriends.
                foreach (var profile in this._appFriends)
                {
                    for (int index=0; index < invFriends.FriendsList.Count; index++)
                    {
                        if (profile.Uid == invFriends.FriendsList[index].Uid)
                        {
                            invFriends.FriendsList.Remove(invFriends.FriendsList[index]);
                        }
                    }
                }

                this._invitableFriends = invFriends.FriendsList;
                // The profile is taken from the network layer at this point because RefreshData
                // sends the name and sex to the server and OnRefreshDataFinihed saves the name and
                // picture.
                this._userProfile = this._integrationController.GetUserProfile();
                this.RefreshData(loginResponse, dataRefreshed =>
                    this.OnRefreshDataFinihed(dataRefreshed, loginResponse, callback, sync));
                this._isInvFriendsReceived = true;
            }
            else
            {
                loginResponse.Code = invFriends.Code;
                this.OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            loginResponse.Code = CODE_NO_INTERNET;
            this.OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    /// <summary>
    /// Raises the local event and the global SocialLoginFinished publication with the same response
    /// object.
    /// </summary>
    private void FireOnLoginFinishedEvent(LoginResponse loginResponse)
    {
        if (this.OnLoginFinished != null)
        {
            this.OnLoginFinished(loginResponse);
        }
        EventPublisher.Publish(new Events.SocialLoginFinished(loginResponse));
    }

    /// <summary>
    /// Completes a successful chain. NeverLoginedBefore must be checked before _socialData is
    /// cleared and its UserId rewritten, or a first login would never be detected and RewardToken
    /// never set. A false result from RefreshData becomes code -11 and goes down the failure path.
    /// </summary>
    private void OnRefreshDataFinihed(bool dataRefreshed, LoginResponse loginResponse,
        Action<LoginResponse> callback, bool sync = false)
    {
        if (dataRefreshed)
        {
            if (this.NeverLoginedBefore())
            {
                this._analyticsController.SendGetUserDataAppGiftEvent(this.GetCurrentType());
                UserDataHolder.OnSucessLoginedFirstTime();
                loginResponse.RewardToken = true;
            }
            else
			{
				loginResponse.RewardToken = false;
			}

			this._socialData.Clear();
            this._socialData.UserId = loginResponse.UserId;
            // The display name is the first and last name joined by one space; for example, "Ann"
            // and "Lee" give "Ann Lee".
            this._socialData.UserName = this._userProfile.FirstName + " " + this._userProfile.LastName;
            this._socialData.UserPic = this._userProfile.PictureUrl;
            this._socialData.Type = loginResponse.Type;
            this._socialData.AccessToken = loginResponse.AccessToken;

            // Three or more app friends trigger the viral report. Two friends do not, three do.
            if (this._appFriends.Count >= 3)
            {
                ViralController.Report3FriendsInGame();
            }
            this._analyticsController.AddSocialData(this._userProfile, this._appFriends.Count, this._invitableFriends.Count);
            // Persisting the type and user id as the last social values is what IsResetProgress
            // compares against on the next login.
            PlayerPrefsSaver.WriteSocialData(this._socialData);
            UserDataHolder.SetLastSocialType(this._socialData.Type);
            UserDataHolder.SetLastSocialUserId(this._socialData.UserId);
            UserDataHolder.WriteUserData();
			
			// In sync mode only the callback is told, so OnLoginFinished listeners see only logins
			// the user started.
			if (!sync)
			{
				this.FireOnLoginFinishedEvent(loginResponse);
			}

            if (callback != null)
            {
                callback(loginResponse);
            }
        }
        else
        {
            loginResponse.Code = -11;
            this.OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    /// <summary>
    /// Single exit for a failed login. When the network session is open, sync is off and no network
    /// type is saved, Logout first undoes the half-finished login, so a failed first login leaves
    /// no open session. Otherwise listeners (outside sync mode) and the callback are told right
    /// away. The auth-fail analytics event is sent last, which in the logout case can come before
    /// the notifications.
    /// </summary>
    private void OnLoginQueryFailed(Action<LoginResponse> callback, LoginResponse response, bool sync)
    {
        if (this._integrationController.IsLogined() && !sync)
        {
            if (!this.WasLoginedBefore())
            {
                this.Logout(() =>
                {
					if (!sync)
					{
						this.FireOnLoginFinishedEvent(response);
					}
                    
                    if (callback != null)
                    {
                        callback(response);
                    }
                });
            }
            else
            {
				if (!sync)
				{
					this.FireOnLoginFinishedEvent(response);
				}

                if (callback != null)
                {
                    callback(response);
                }
            }
        }
        else
        {
			if (!sync)
			{
				this.FireOnLoginFinishedEvent(response);
			}

            if (callback != null)
            {
                callback(response);
            }
        }

        this._analyticsController.SendAuthFailEvent(response.Text);
    }

    /// <summary>
    /// Builds the auth request from the login response, the app friend ids and the profile fields,
    /// then asks the server to sync. A null sync response reports false. Progress is reset before
    /// the request when IsResetProgress sees a different account, so ChangeLocalData later applies
    /// the server data to the reset state.
    /// </summary>
    private void RefreshData(LoginResponse response, Action<bool> callback)
    {
        AuthRequestData data = new AuthRequestData();     
        data.Id = response.UserId;
        List<string> ids = new List<string>();
        foreach (var friend in this._appFriends)
        {
            ids.Add(friend.Uid);
        }

        data.Friends = ids;
        data.type = response.Type;
        data.AccessToken = response.AccessToken;
        data.SecretKey = string.Empty;
        // Profile fields are optional; without a profile the request carries only id, type, token,
        // secret key and friends.
        if (this._userProfile != null)
        {
            data.FirstName = this._userProfile.FirstName;
            data.LastName = this._userProfile.LastName;
            data.sex = this._userProfile.Sex;
        }
        
        if (IsResetProgress(response))
        {
            UserDataHolder.ResetUserProgress();
        }

        this._serverController.Sync(data, syncResponse =>
        {
            if (syncResponse != null)
            {
                UserDataHolder.ChangeLocalData(syncResponse);

                // Both dictionaries are cleared first because AddRequest and AddResponse use
                // Dictionary.Add, which throws on a key that already exists.
                this._requests.Clear();
                this._responses.Clear();                
                this.AddRequest(PostMessageType.Lives, syncResponse.sync.requests.get_life);
                this.AddResponse(PostMessageType.Lives, syncResponse.sync.responses.get_life);
                this.AddResponse(PostMessageType.LivesGift, syncResponse.sync.responses.life_gift);
                this._alreadyRequestedLives = new List<string>();
                // Keeps friends whose countdown value is later than the server time, that is,
                // whose lives request is still cooling down. For example, a server_time of 1000
                // with entries 900 and 1200 keeps only the second.
                foreach (var item in syncResponse.sync.countdown_requested_lives)
                {
                    if (syncResponse.server_time < item.Value)
                    {
                        this._alreadyRequestedLives.Add(item.Key);
                    }
                }

                // Lives can be requested again only when the server counts no pending lives posts,
                // meaning zero or less.
                if (syncResponse.sync.posts.get_life <= 0)
                {
                	this._view.IsLivesRequestAvaliable = true;                    
                }
                else
                {
                    this._view.IsLivesRequestAvaliable = false;
                }
                
                // The callback runs only after the dictionaries, the cooldown list and the view
                // flag are updated, so the login finish already sees fresh message counts.
                callback(true);
            }
            else
            {
				callback(false);
			}
        });
    }

	/// <summary>
	/// Decides whether local progress belongs to another account. It returns false when no network
	/// was used before. On the same network it returns true only if a user id was saved and differs
	/// from the new one; on a different network it returns true. For example, last FB/"a" then
	/// FB/"b" gives true, last VK then FB gives true, last FB with an empty id then FB gives false.
	/// </summary>
	private bool IsResetProgress(LoginResponse response)
	{
		bool isResetProgress = false;
        if (UserDataHolder.GetLastSocialType() != SocialNetworkType.None)
        {
            if (UserDataHolder.GetLastSocialType() == response.Type)
            {
                if (!string.IsNullOrEmpty(UserDataHolder.GetLastSocialUserId()) && 
                    UserDataHolder.GetLastSocialUserId() != response.UserId)
                {
                    isResetProgress = true;
                }
            }
            else
            {
                isResetProgress = true;
            }
        }
		return isResetProgress;
	}

    /// <summary>
    /// Collects the ppid of each mail item under the given type. Calling it twice for one type
    /// without clearing first throws.
    /// </summary>
    private void AddRequest(PostMessageType type, List<BaseSocialMailItem> mail)
    {
        var items = new List<string>();
        foreach (var request in mail)
        {
            items.Add(request.ppid);
        }

        this._requests.Add(type, items);
    }

    /// <summary>
    /// Same as AddRequest, but fills the responses dictionary.
    /// </summary>
    private void AddResponse(PostMessageType type, List<BaseSocialMailItem> mail)
    {
        var items = new List<string>();
        foreach (var response in mail)
        {
            items.Add(response.ppid);
        }

        this._responses.Add(type, items);
    }

    /// <summary>
    /// Re-runs the whole login chain silently on the saved network type, which is None after a
    /// logout. OnSyncFinished receives the result.
    /// </summary>
    public void StartSync()
    {
        this.Login(this._socialData.Type, this.OnSyncFinished, true);
    }

    /// <summary>
    /// Clears the sync guard and reports success only for CODE_SUCCESS. The user-data analytics
    /// event is sent whatever the result.
    /// </summary>
    private void OnSyncFinished (LoginResponse result)
    {
        this._isSyncStarted = false;

        if (this.OnServerSyncFinished != null)
        {
            this.OnServerSyncFinished(result.Code == BaseResponse.CODE_SUCCESS);
        }

        this._analyticsController.SendGetUserDataEvent(this.GetCurrentType());
    }

    /// <summary>
    /// When offline, the callback gets CODE_NO_INTERNET. When logged out, the authorization window
    /// opens with the given reason, and a login follows before the post. When logged in, the post
    /// goes straight to the network layer, which answers the callback.
    /// </summary>
    public void PostWall(PostWallData post, Action<BaseResponse> callback, Windows.AuthWindowCallReason reason = Windows.AuthWindowCallReason.unknown)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this._integrationController.IsLogined())
            {
                this._integrationController.WallPost(post, callback);
            }
            else
            {
                this.ChooseSocialNetwork(type =>
                    OnPostWallSocialNetworkChoosen(type, post, callback), reason);
            }
        }
        else
        {
            var resp = new BaseResponse { Code = CODE_NO_INTERNET, Text = "No internet" };
            callback(resp);
            this.ShowNoConnectionMessage();
        }
    }
    
    /// <summary>
    /// None from the chooser means the window closed without a network. That is reported as
    /// CODE_USER_CANCEL.
    /// </summary>
    public void OnPostWallSocialNetworkChoosen(SocialNetworkType type, PostWallData post, Action<BaseResponse> callback)
    {
        if (type == SocialNetworkType.None)
        {
            var resp = new BaseResponse { Text = "Cancel", Code = CODE_USER_CANCEL };
            callback(resp);
        }
        else
        {
            this.Login(type, 
                loginResponse =>
                    this.PostWallLoginFinished(loginResponse, post, callback), false);
        }
    }

    /// <summary>
    /// Maps the login outcome. On success the post is made and its own result reaches the callback.
    /// A network cancel becomes CODE_USER_CANCEL. Any other code and text are passed through
    /// unchanged.
    /// </summary>
    public void PostWallLoginFinished(LoginResponse loginResponse, PostWallData post, Action<BaseResponse> callback)
    {
        var resp = new BaseResponse();
        switch (loginResponse.Code)
        {
            case BaseResponse.CODE_SUCCESS:
                this._integrationController.WallPost(post, callback);
                return;
            case LoginResponse.CODE_CANCEL:
                resp.Text = "Cancel";
                resp.Code = CODE_USER_CANCEL;
                break;
            default:
                resp.Text = loginResponse.Text;
                resp.Code = loginResponse.Code;
                break;
        }

        callback(resp);
    }

    public void PostWallNoCallback(PostWallData data, Windows.AuthWindowCallReason reason = Windows.AuthWindowCallReason.unknown)
    {
        this.PostWall(data, response =>
        {
            FirePostFinishedEvent(response, data);
        }, reason);
    }

    /// <summary>
    /// Nothing happens, including the paid-post report, unless OnPostFinished has a subscriber. On
    /// success with a Price above zero, the price is reported before the event is raised. A Price
    /// of 0, or a failed post, reports nothing.
    /// </summary>
    public void FirePostFinishedEvent(BaseResponse response, PostWallData data)
    {
        if (this.OnPostFinished != null)
        {
            if (response.Code == BaseResponse.CODE_SUCCESS)
            {
                if (data.Price > 0)
                {
                    UserDataHolder.ReportPayPost(data.Price);
                }

                this.OnPostFinished(true, data);
            }
            else
            {
                this.OnPostFinished(false, data);
            }
        }
    }

    /// <summary>
    /// Same offline, logged-out and logged-in handling as PostWall. Here the authorization window
    /// always opens with reason unknown.
    /// </summary>
    public void Invite(InviteData invite, Action<BaseResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this._integrationController.IsLogined())
            {
                this._integrationController.InviteFriends(invite, callback);
            }
            else
            {
                this.ChooseSocialNetwork(
                    type =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            var resp = new BaseResponse { Text = "Cancel", Code = CODE_USER_CANCEL };
                            callback(resp);
                        }
                        else
                        {
                            this.Login(type,
                                loginResponse =>
                                {
                                    var response = new BaseResponse();
                                    switch (loginResponse.Code)
                                    {
                                        case BaseResponse.CODE_SUCCESS:
                                            this._integrationController.InviteFriends(invite, callback);
                                            return;
                                        case LoginResponse.CODE_CANCEL:
                                            response.Text = "Cancel";
                                            response.Code = CODE_USER_CANCEL;
                                            break;
                                        default:
                                            response.Text = loginResponse.Text;
                                            response.Code = loginResponse.Code;
                                            break;
                                    }

                                    callback(response);
                                }, false);
                        }
                    }
                , Windows.AuthWindowCallReason.unknown);
            }
        }
        else
        {
            var resp = new BaseResponse { Code = CODE_NO_INTERNET, Text = "No internet" };
            callback(resp);
            this.ShowNoConnectionMessage();
        }
    }

    /// <summary>
    /// Logs the number of invited ids before the request, so cancelled and failed invites are
    /// counted too. The outcome goes both to OnInviteFinished and to the global
    /// InviteFinishedEvent.
    /// </summary>
    public void Invite(InviteData invite)
    {
        this._fbStatController.LogInvite(invite.UserIds.Length);
        
        this.Invite(invite, result =>
        {
            if (this.OnInviteFinished != null)
            {
                this.OnInviteFinished(result.Code == BaseResponse.CODE_SUCCESS, invite);
            }
            EventPublisher.Publish(new Events.InviteFinishedEvent(result.Code == BaseResponse.CODE_SUCCESS, invite));
        });
    }

    /// <summary>
    /// Same shape as Invite, but for app requests. AcceptPost and SendPostMessage also use it as
    /// their network step.
    /// </summary>
    private void SendAppRequest(InviteData data, Action<BaseResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this._integrationController.IsLogined())
            {
                this._integrationController.SendAppRequest(data, callback);
            }
            else
            {
                this.ChooseSocialNetwork(type =>
                {
                    if (type == SocialNetworkType.None)
                    {
                        var resp = new BaseResponse { Text = "Cancel", Code = CODE_USER_CANCEL };
                        callback(resp);
                    }
                    else
                    {
                        this.Login(type, loginResponse =>
                        {
                            var response = new BaseResponse();
                            switch (loginResponse.Code)
                            {
                                case BaseResponse.CODE_SUCCESS:
                                    this._integrationController.SendAppRequest(data, callback);
                                    return;
                                case LoginResponse.CODE_CANCEL:
                                    response.Text = "Cancel";
                                    response.Code = CODE_USER_CANCEL;
                                    break;
                                default:
                                    response.Text = loginResponse.Text;
                                    response.Code = loginResponse.Code;
                                    break;
                            }

                            callback(response);
                        }, false);
                    }
                } , Windows.AuthWindowCallReason.unknown);
            }
        }
        else
        {
            var resp = new BaseResponse { Code = CODE_NO_INTERNET, Text = "No internet" };
            callback(resp);
            this.ShowNoConnectionMessage();
        }
    }

    /// <summary>
    /// Stores the current local time, formatted as year.month.day hours:minutes:seconds, when the
    /// request finishes, whether or not it succeeded.
    /// </summary>
    public void SendAppRequest(InviteData data)
    {
        this.SendAppRequest(data, result =>
        {
            string time = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
            UserDataHolder.SetMovesFromFriendsTime(time);
            if (this.OnAppRequestFinished != null)
            {
                this.OnAppRequestFinished(result.Code == BaseResponse.CODE_SUCCESS, data);
            }
        });
    }

    /// <summary>
    /// Accepting a request first sends an app request to the same friends through the network, then
    /// records the acceptance on the server. Accepting a response goes to the server only. When
    /// offline, only the no-connection message is shown and no event is raised. A request made
    /// while logged out fails at once.
    /// </summary>
    public void AcceptPost(InviteData data, PostMessageType type, bool isRequest)
    {
        if (this.IsInternet())
        {
            if (isRequest)
            {
                if (this._integrationController.IsLogined())
                {
                    this.SendAppRequest(data, appRequestResult =>
                    {
                        if (appRequestResult.Code == BaseResponse.CODE_SUCCESS)
                        {
                            this.AcceptRequestImpl(data, type, isRequest, success => this.FireOnMessageAccepted(data, type, success, isRequest));
                        }
                        else
                        {
                            this.FireOnMessageAccepted(data, type, false, isRequest);
                        }
                    });
                }
                else
                {
                    this.FireOnMessageAccepted(data, type, false, isRequest);
                }
            }
            else
            {
                this.AcceptRequestImpl(data, type, isRequest, success => this.FireOnMessageAccepted(data, type, success, isRequest));
            }
        }
        else
        {
            this.ShowNoConnectionMessage();
        }
    }

    /// <summary>
    /// Server side of accepting. It requires a saved network type and sends the saved user id and
    /// type with the message category and friend ids. It reports true only for a non-null response
    /// with success set; each other path reports false.
    /// </summary>
    private void AcceptRequestImpl(InviteData data, PostMessageType type, bool isRequest, Action<bool> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this.WasLoginedBefore())
            {
                AcceptRequestData acceptData = new AcceptRequestData();
                acceptData.Category = type;
                acceptData.Id = this._socialData.UserId;
                acceptData.IsRequest = isRequest;
                acceptData.Friends = new List<string>();
                foreach (var friend in data.UserIds)
                {
                    acceptData.Friends.Add(friend);
                }

                acceptData.type = this._socialData.Type;
                this._serverController.AcceptPost(acceptData, response =>
                {
                    if (response != null)
                    {
                        if (response.success)
                        {
                            callback (true);
                        }
                        else
                        {
                            callback (false);
                        }
                    }
                    else
                    {
                        callback (false);
                    }
                });
            }
            else
            {
                callback (false);
            }
        }
        else
        {
            callback (false);
        }
    }

    /// <summary>
    /// Applies a successful accept locally before notifying. For a Lives response, one life is
    /// restored per friend, so 3 UserIds restore 3 and publish LivesFromFriendsReceived(3). A
    /// LivesGift restores exactly 1, whatever the friend count. The friend ids are then removed
    /// from the matching responses or requests list, which lowers GetTotalMessagesCount.
    /// </summary>
    private void FireOnMessageAccepted(InviteData data, PostMessageType type, bool success, bool isRequest)
    {
        if (success)
        {
            if (!isRequest)
            {
                switch (type)
                {
                    case PostMessageType.Lives:
                        UserDataHolder.RestoreLivesWithFriends(data.UserIds.Length);
                        EventPublisher.Publish(new Events.LivesFromFriendsReceived(data.UserIds.Length));
                        break;
                    case PostMessageType.LivesGift:
                        UserDataHolder.RestoreLivesWithGift(1);
                        break;
                }

                if (this._responses.ContainsKey(type))
                {
                    foreach (var friend in data.UserIds)
                    {
                        if (this._responses[type].Contains(friend))
                        {
                            this._responses[type].Remove(friend);
                        }
                    }
                }
            }
            else
            {
                if (this._requests.ContainsKey(type))
                {
                    foreach (var friend in data.UserIds)
                    {
                        if (this._requests[type].Contains(friend))
                        {
                            this._requests[type].Remove(friend);
                        }
                    }
                }
            }
        }

        if (this.OnMessageAccepted != null)
        {
            // Event arguments go out as data, type, isRequest, success, so handlers must read the
            // third value as the request flag.
            this.OnMessageAccepted(data, type, isRequest, success);
        }
    }

    /// <summary>
    /// Counts pending items across both dictionaries. For example, 2 Lives requests, 1 Lives
    /// response and 3 LivesGift responses give 6.
    /// </summary>
    public int GetTotalMessagesCount()
    {
        int totalCount = 0;
        if (this._requests != null)
        {
            foreach (var requestPair in this._requests)
            {
                totalCount += requestPair.Value.Count;
            }
        }

        if (this._responses != null)
        {
            foreach (var responsePair in this._responses)
            {
                totalCount += responsePair.Value.Count;
            }
        }

        return totalCount;
    }

    /// <summary>
    /// Sending a message takes two steps: a network app request, then the server post. The server
    /// step runs only if the network step succeeds. Each outcome, including offline and logged-out,
    /// raises OnSendMessageFinished.
    /// </summary>
    public void SendPostMessage(InviteData data, PostMessageType type)
    {
        if (this.IsInternet())
        {
            if (this._integrationController.IsLogined())
            {
                this.SendAppRequest(data, appRequestResult =>
                {
                    if (appRequestResult.Code == BaseResponse.CODE_SUCCESS)
                    {
                        // A new list is built from UserIds because SendMessageImpl places the list
                        // it receives into the request object.
                        this.SendMessageImpl(new List<string>(data.UserIds), type, 
                            serverSuccess => this.FireOnSendMessageFinished(data, type, serverSuccess));
                    }
                    else
                    {
                        this.FireOnSendMessageFinished(data, type, false);
                    }
                }
                );
            }
            else
            {
                this.FireOnSendMessageFinished(data, type, false);

            }
        }
        else
        {
            this.FireOnSendMessageFinished(data, type, false);
            this.ShowNoConnectionMessage();
        }
    }

    private void FireOnSendMessageFinished(InviteData data, PostMessageType type, bool success)
    {
        if (this.OnSendMessageFinished != null)
        {
            this.OnSendMessageFinished(data, type, success);
        }
    }

    /// <summary>
    /// Server post built from the saved user id and type. It requires a saved network type and
    /// reports true only for a non-null result with success set.
    /// </summary>
    private void SendMessageImpl(List<string> data, PostMessageType type, Action<bool> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this.WasLoginedBefore())
            {
                PostRequestData requestData = new PostRequestData();
                // The server is addressed with the saved UserId, which is there before the login
                // chain loads the user profile.
                requestData.Id = this._socialData.UserId;
                requestData.type = this._socialData.Type;
                requestData.requestType = type;
                requestData.Friends = data;

                // Recipients of a lives request are marked as already requested as soon as the
                // request is built, before the server answers.
                if (type == PostMessageType.Lives)
                {
                    this._alreadyRequestedLives.AddRange(data);
                }
                
                this._serverController.PostMessage(requestData, sendMessageResult =>
                {
                    if (sendMessageResult != null)
                    {
                        if (sendMessageResult.success)
                        {
                            callback(true);
                        }
                        else
                        {
                            callback(false);
                        }
                    }
                    else
                    {
                        callback(false);
                    }
                });
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            this.ShowNoConnectionMessage();
            callback(false);
        }
    }

    /// <summary>
    /// Runs only when the network session is open; otherwise no event is raised. A reply is turned
    /// into per-friend entries of ppid and score, and the raw reply is cached for
    /// GetFriendsBestScoreCache. A null reply raises the event with null.
    /// </summary>
    public void GetFriendsBestScore(int seasonIndex, int levelIndex)
    {
        if (this.IsLogined())
        {
            BestScoreRequestData data = new BestScoreRequestData();
            data.Id = this._socialData.UserId;
            data.type = this._socialData.Type;
            data.season = seasonIndex;
            data.level = levelIndex;
            _serverController.GetBestFriends(data, response =>
            {
                if (response != null)
                {
                    var friendsBestScore = new FriendsBestScore();
                    friendsBestScore.Level = levelIndex;
                    friendsBestScore.Season = seasonIndex;
                    foreach (var item in response.data)
                    {
                        FriendsLevelInfo friendsLevelInfo = new FriendsLevelInfo();
                        friendsLevelInfo.Score = item.data.score;
                        friendsLevelInfo.Uid = item.ppid;
                        friendsBestScore.LevelInfo.Add(friendsLevelInfo);
                    }

                    _socialDataHolder.AddBestScore(response, levelIndex, seasonIndex);
                    FireOnGetFriendsBestScore(friendsBestScore);
                }
                else
                {
                    FireOnGetFriendsBestScore(null);
                }
            });
        }
    }

    public FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex)
    {
        // The holder takes level before season, the reverse of this method's parameter order.
        return _socialDataHolder.GetBestScore(levelIndex, seasonIndex);
    }

    private void FireOnGetFriendsBestScore(FriendsBestScore data)
    {
        if (this.OnGetFriendsBestScore != null)
        {
            this.OnGetFriendsBestScore(data);
        }
    }

    /// <summary>
    /// Same offline, logged-out and logged-in handling as Invite, but the result type is
    /// ProfileResponse.
    /// </summary>
    public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this._integrationController.IsLogined())
            {
                this._integrationController.GetUserProfile(options, callback);
            }
            else
            {
                this.ChooseSocialNetwork(
                    type =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            var resp = new ProfileResponse { Text = "Cancel", Code = CODE_USER_CANCEL };
                            callback(resp);
                        }
                        else
                        {
                            this.Login(type, loginResponse =>
                            {
                                var response = new ProfileResponse();
                                switch (loginResponse.Code)
                                {
                                    case BaseResponse.CODE_SUCCESS:
                                        this._integrationController.GetUserProfile(options, callback);
                                        return;
                                    case LoginResponse.CODE_CANCEL:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        break;
                                }

                                callback(response);
                            }, false);
                        }
                    }
                , Windows.AuthWindowCallReason.unknown);
            }
        }
        else
        {
            var resp = new ProfileResponse { Code = CODE_NO_INTERNET, Text = "No internet" };
            callback(resp);
            this.ShowNoConnectionMessage();
        }
    }

    /// <summary>
    /// Same pattern as GetUserProfile, with FriendsListResponse. The login chain calls it for both
    /// friend fetches once the network session is open.
    /// </summary>
    public void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (this._integrationController.IsLogined())
            {
                this._integrationController.GetFriends(options, callback);
            }
            else
            {
                this.ChooseSocialNetwork(
                    type =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            var resp = new FriendsListResponse { Text = "Cancel", Code = CODE_USER_CANCEL };
                            callback(resp);
                        }
                        else
                        {
                            this.Login(type, loginResponse =>
                            {
                                var response = new FriendsListResponse();
                                switch (loginResponse.Code)
                                {
                                    case BaseResponse.CODE_SUCCESS:
                                        this._integrationController.GetFriends(options, callback);
                                        return;
                                    case LoginResponse.CODE_CANCEL:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        break;
                                }

                                callback(response);
                            }, false);
                        }
                    }
                , Windows.AuthWindowCallReason.unknown);
            }
        }
        else
        {
            var resp = new FriendsListResponse { Code = CODE_NO_INTERNET, Text = "No internet" };
            callback(resp);
            this.ShowNoConnectionMessage();
        }
    }

    /// <summary>
    /// Opens the authorization window and ignores its success flag. The chosen network is read back
    /// from the saved type once the window reports, so a close with no saved type yields None,
    /// which each caller here treats as a cancel.
    /// </summary>
    public void ChooseSocialNetwork(Action<SocialNetworkType> callback, Windows.AuthWindowCallReason reason = Windows.AuthWindowCallReason.unknown)
    {
        Action<bool> chooseCallback = isSuccess => callback(this.GetCurrentType());
        this._windowsController.OpenWindow(WindowType.Authorization, new Windows.AuthorizationWindowParams(chooseCallback, reason, UserDataHolder.GetLastSocialType()));
    }

    public void ShowNoConnectionMessage()
    {
    }

    /// <summary>
    /// True while a network type is saved. Logout sets the type to None, which makes this false.
    /// </summary>
    public bool WasLoginedBefore()
    {
        return this._socialData.Type != SocialNetworkType.None;
    }

    /// <summary>
    /// True only when no user id has ever been saved. Logout keeps the id, so after a logout this
    /// stays false while WasLoginedBefore is also false.
    /// </summary>
    public bool NeverLoginedBefore()
    {
        return string.IsNullOrEmpty(this._socialData.UserId);
    }

    public SocialNetworkType GetPrevNetworkType()
    {
        return this._socialData.Type;
    }


    /// <summary>
    /// With 50 or fewer friends, it returns the live list itself. With more, it returns a
    /// contiguous run of 50 from a random start. Random.Range with int arguments excludes the upper
    /// bound, so with 120 friends maxOffset is 70 and the start lies in 0..69.
    /// </summary>
    public List<SocialProfile> Get50InvitableFriends()
    {
        if (_invitableFriends.Count <= 50)
        {
            return _invitableFriends;
        }

        var result = new List<SocialProfile>();
        var maxOffset = _invitableFriends.Count - 50;
        var offset = UnityEngine.Random.Range(0, maxOffset);
        result = _invitableFriends.GetRange(offset, 50);
        return result;
    }

    /// <summary>
    /// Returns one invitable friend at a random index, or null when the list is null or empty.
    /// </summary>
    public SocialProfile GetRandomizedFriend()
    {
        if (this._invitableFriends != null && this._invitableFriends.Count > 0)
        {
            int n = UnityEngine.Random.Range(0, this._invitableFriends.Count);
            return this._invitableFriends[n];
        }
        return null;
    }

    /// <summary>
    /// Picks distinct app friends by random draws, retrying whenever a profile was already chosen.
    /// The count is clamped to the list size, so asking for 8 of 5 returns all 5 in random order.
    /// It returns null when there are no app friends.
    /// </summary>
    public SocialProfile[] GetRandomizedAppFriends(int count)
    {
        if (count > this._appFriends.Count)
        {
            count = this._appFriends.Count;
        }
       
        var result = new SocialProfile[count];
        if (this._appFriends != null && this._appFriends.Count > 0)
        {
            int index = -1;
            int i = 0;
            while (i < count)
            {
                index = UnityEngine.Random.Range(0, this._appFriends.Count);
                for (int j = 0; j < i; j++)
                {
                    // The comparison is by reference, so a draw is rejected only when the very
                    // same profile object is already in the result.
                    if (result[j] == this._appFriends[index])
                    {
                        index = -1;
                        break;
                    }
                }

                if (index >= 0)
                {
                    result[i] = this._appFriends[index];
                    i++;
                }
            } 

            return result;
        }

        return null;
    }

    public int GetAppFriendsCount()
    {
        return this._appFriends.Count;
    }

    public List<SocialProfile> GetAppFriends()
    {
        return this._appFriends;
    }

    public List<SocialProfile> GetInvitableFriends()
    {
        return this._invitableFriends;
    }

    public bool IsLogined()
    {
        return this._integrationController.IsLogined();
    }

    /// <summary>
    /// Returns None before Initialize has loaded the saved data.
    /// </summary>
    public SocialNetworkType GetCurrentType()
    {
        if (this._socialData != null)
        {
            return this._socialData.Type;
        }

        return SocialNetworkType.None;
    }

    public SocialProfile GetCurrentSocialProfile()
    {
        return this._userProfile;
    }

    /// <summary>
    /// Built from persisted data, so it works offline and before a login. A new object is returned
    /// on each call.
    /// </summary>
    public SocialProfile GetCurrentCashedSocialProfile()
    {
        SocialProfile sp = new SocialProfile();
        sp.Name = this._socialData.UserName;
        sp.Uid = this._socialData.UserId;
        sp.PictureUrl = this._socialData.UserPic;
        return sp;
    }

    /// <summary>
    /// Resets session state only inside the network logout callback, whose result is ignored. The
    /// saved type becomes None and is persisted, while the user id is kept. Friend lists are
    /// cleared in place, so lists returned earlier by GetAppFriends or GetInvitableFriends become
    /// empty too. The caller's callback runs before OnLogoutFinished and the global
    /// SocialLogoutFinished.
    /// </summary>
    public void Logout(Action callback = null)
    {
        EventPublisher.Publish(new Events.SocialLogoutStarted());
        this._integrationController.Logout(result =>
        {
            this._socialData.Type = SocialNetworkType.None;
            PlayerPrefsSaver.WriteSocialData(this._socialData);

            ViralController.ReportLogout();

            this._requests.Clear();
            this._responses.Clear();
            
            if (this._invitableFriends != null)
            {
                this._invitableFriends.Clear();
            }

            if (this._appFriends != null)
            {
                this._appFriends.Clear();
            }

            this._userProfile = null;

            this._socialDataHolder.Clean();            

            ViralController.ReportClearFriends();
            this._serverController.ResetSession();

            if (callback != null)
            {
                callback();
            }

            if (this.OnLogoutFinished != null)
            {
                this.OnLogoutFinished();
            }

            EventPublisher.Publish(new Events.SocialLogoutFinished());
        }, this._socialData.Type);
    }

    public bool IsInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool IsSyncStarted()
    {
        return this._isSyncStarted;
    }

    /// <summary>
    /// Searches the in-memory app friends, which are empty until the login chain fills them and
    /// again after a logout.
    /// </summary>
    public SocialProfile GetFriendSocialProfile(string uid)
    {
        return this._appFriends.FirstOrDefault(c => c.Uid == uid);
    }

    /// <summary>
    /// Searches the cached container instead. After a restart it holds friends saved by an earlier
    /// login, before any new fetch finishes.
    /// </summary>
    public SocialProfile GetAppFriendSocialProfileFromCache(string uid)
    {
        foreach (var friend in _socialDataHolder.Container.AppFriends)
        {
            if (friend.Uid == uid)
            {
                return friend;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the container itself, so changes made by the caller affect the cache.
    /// </summary>
    public SocialDataContainer GetContainer()
    {
        return _socialDataHolder.Container;
    }

    public List<SocialProfile> GetCurrentAppFrirends()
    {
        return _appFriends;
    }

}
