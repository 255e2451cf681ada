/*
 * Defines the data shapes that social-network adapters exchange and the abstract base those
 * adapters build on. PostWallData and InviteData hold default texts plus per-network override
 * maps, which GetData resolves. BaseSocialAdapter keeps the app credentials and timeout set by
 * Init, runs HTTP requests as coroutines on the shared AsyncProcessor, and turns each outcome into
 * one of the BaseResponse codes. Its empty virtual operations are filled in by subclasses, which
 * report back only through callbacks. Init should run before any request, because the polling
 * timeout is read from state that only Init sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IntegrationData.HttpUtils;
using UnityEngine;

public class InitOptions
{
}

/// <summary>
/// Post content for several networks: the constructor arguments are fallbacks, and callers add
/// entries to the *Set maps to override them for one SocialNetworkType.
/// </summary>
public class PostWallData
{
    private string _defaultPicture;
    private string _defaultLink;
    private string _defaultMessage;
    private string _defaultTitle;

    public Dictionary<SocialNetworkType, string> LinkSet;
    public Dictionary<SocialNetworkType, string> PictureSet;
    public Dictionary<SocialNetworkType, string> MessageSet;
    public Dictionary<AdditionalPostDataType, string> AdditionalData;
    public Dictionary<SocialNetworkType, string> TitleSet;

    public int Price;

    public PostWallData(string message, string title, string link, string picture)
    {
        _defaultMessage = message;
        _defaultPicture = picture;
        _defaultLink = link;
        _defaultTitle = title;

        LinkSet = new Dictionary<SocialNetworkType, string>();
        PictureSet = new Dictionary<SocialNetworkType, string>();
        MessageSet = new Dictionary<SocialNetworkType, string>();
        AdditionalData = new Dictionary<AdditionalPostDataType, string>();
        TitleSet = new Dictionary<SocialNetworkType, string>();
    }

    /// <summary>
    /// Each out value starts as the constructor default and is replaced only when its map holds the
    /// key. For example, with only MessageSet[FB] set, GetData(FB) returns that message and the
    /// default link, picture and title. A key mapped to null yields null, not the default.
    /// </summary>
    public void GetData(SocialNetworkType type, out string message, out string link, out string picture, out string title)
    {
        message = _defaultMessage;
        link = _defaultLink;
        picture = _defaultPicture;
        title = _defaultTitle;

        if (MessageSet.ContainsKey(type))
            message = MessageSet[type];
        if (PictureSet.ContainsKey(type))
            picture = PictureSet[type];
        if (LinkSet.ContainsKey(type))
            link = LinkSet[type];
        if (TitleSet.ContainsKey(type))
            title = TitleSet[type];
    }
}

/// <summary>
/// Same default-plus-override scheme as PostWallData. UserIds is not set by the constructor and
/// stays null until the caller assigns it.
/// </summary>
public class InviteData
{
    public string _defaultLink;
    public string _defaultMessage;

    public Dictionary<SocialNetworkType, string> LinkSet;
    public Dictionary<SocialNetworkType, string> MessageSet;
    public string[] UserIds;

    public InviteData(string message, string link)
    {
        _defaultMessage = message;
        _defaultLink = link;
        LinkSet = new Dictionary<SocialNetworkType, string>();
        MessageSet = new Dictionary<SocialNetworkType, string>();
    }

    public void GetData(SocialNetworkType type, out string message, out string link)
    {
        message = _defaultMessage;
        link = _defaultLink;

        if (MessageSet.ContainsKey(type))
            message = MessageSet[type];
        if (LinkSet.ContainsKey(type))
            link = LinkSet[type];
    }
}

/// <summary>
/// Token and user id pair, stored as JSON. ReadFromJson and GetJson use the same two key constants,
/// so a GetJson then ReadFromJson round trip restores both fields.
/// </summary>
public class BaseAuthData
{
    public string access_token;
    public string user_id;

    private const string TOKEN = "access_token";
    private const string ID = "user_id";

    public BaseAuthData()
    {
    }

    public void ReadFromJson(JsonObject.JSON json)
    {
        access_token = json.ToString(TOKEN);
        user_id = json.ToString(ID);
    }

    public JsonObject.JSON GetJson()
    {
        JsonObject.JSON json = new JsonObject.JSON();
        json.fields.Add(TOKEN, access_token);
        json.fields.Add(ID, user_id);

        return json;
    }
}

public class GetFriendsOptions
{
    public bool InApp;
}

public class GetProfileOptions
{
}

/// <summary>
/// Common state and helpers for network adapters. Subclasses set _accessToken, _userID,
/// _userProfile and IsLogined, and send HTTP through StartWebRequest.
/// </summary>
public abstract class BaseSocialAdapter
{
    protected readonly AsyncProcessor _asyncProcessor;
    /// <summary>
    /// Seconds the HTTP coroutine waits before reporting Timeout; set only in Init. At 0 the wait
    /// loop never runs, so a request reports Timeout unless it is already done.
    /// </summary>
    private float _timeout;

    protected string _accessToken;
    protected string _userID;
    protected string _scope;
    protected string _appId;
    protected string _appKey;

    protected WebViewObject _webviewobject;

    protected SocialProfile _userProfile;

    public BaseSocialAdapter(AsyncProcessor asyncProcessor)
    {
        _asyncProcessor = asyncProcessor;
    }

    public bool IsLogined { get; protected set; }

    /// <summary>
    /// Copies credentials and the permission scope. Subclasses that call this first, as the
    /// Facebook adapter does, can then parse _scope.
    /// </summary>
    public virtual void Init(SocialNetworkAppData data, float timeout)
    {
        _appId = data.AppId;
        _appKey = data.AppKey;
        _scope = data.LoginPermissions;
        _timeout = timeout;
    }

    public virtual void Dispose()
    {
    }

    public virtual void Login(Action<LoginResponse> callback)
    {
    }

    public virtual void LoginForce(Action<LoginResponse> callback)
    {
    }

    public virtual void Logout(Action<BaseResponse> callback)
    {
    }

    public virtual void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
    {
    }

    public virtual void PostWall(PostWallData post, Action<BaseResponse> callback)
    {
    }

    public virtual void Invite(InviteData invite, Action<BaseResponse> callback)
    {
    }

    public virtual void AppRequest(InviteData requestData, Action<BaseResponse> callback)
    {
    }

    public virtual void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
    {
    }

    public virtual void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
    {
    }

    /// <summary>
    /// Built from the adapter's current fields, so values are null before login. SecretKey carries
    /// _appKey. Type is left at its default for subclasses to set.
    /// </summary>
    public virtual LoginResponse GetAuthData()
    {
        return new LoginResponse() {AccessToken = _accessToken, UserId = _userID, SecretKey = _appKey, AppId = _appId};
    }

    /// <summary>
    /// The request runs as a coroutine on the AsyncProcessor, so the callback fires later, exactly
    /// once per request, with a Success, Error or Timeout response.
    /// </summary>
    protected void StartWebRequest(HttpRequest data, Action<HttpResponse> callback)
    {
        _asyncProcessor.StartCoroutine(HttpRequest(data, callback));
    }

    /// <summary>
    /// Form takes priority over PostData; with neither set the request is a plain GET of Url.
    /// </summary>
    private IEnumerator HttpRequest(HttpRequest data, Action<HttpResponse> callback)
    {
        var time = 0f;

        WWW httpRequest = null;
        if (data.Form != null)
        {
            // Only the URL without its query is logged, so the token in the query string stays out
            // of the log; only the size of the form body is logged.
            var byteAsStr = data.Form.data.Length + " bytes";
            Debug.Log(StripQuery(data.Url) + " " + byteAsStr);
            httpRequest = new WWW(data.Url, data.Form);
        }
        else if (data.PostData != null)
        {
            httpRequest = new WWW(data.Url, data.PostData);
        }
        else
        {
            httpRequest = new WWW(data.Url);
        }


        // Polls every 0.3 s and counts the waits rather than measuring real time. With _timeout
        // 10, time reaches 9.9 after 33 waits and 10.2 after 34, so the loop stops after about
        // 10.2 s.
        while (time < _timeout && httpRequest.isDone == false)
        {
            time += 0.3f;
            yield return new WaitForSeconds(0.3f);
        }

        // On Timeout, www stays null, so handlers must not read response.www in that case.
        var response = new HttpResponse();
        if (httpRequest.isDone == true)
        {
            response.www = httpRequest;
            // Success versus Error is decided only by whether the WWW error string is null or
            // empty.
            if (string.IsNullOrEmpty(httpRequest.error) == true)
            {
                response.Type = HttpResponseType.Success;
            }
            else
            {
                response.Type = HttpResponseType.Error;
            }
        }
        else
        {
            response.Type = HttpResponseType.Timeout;
        }

        callback(response);
    }

    protected static string StripQuery(string url)
    {
        if (string.IsNullOrEmpty(url))
            return url;

        var index = url.IndexOf('?');
        return index < 0 ? url : url.Substring(0, index);
    }

    protected string Encrypt(string input)
    {
        return input;
    }

    protected string Decrypt(string input)
    {
        return input;
    }

    /// <summary>
    /// Only the first call creates and loads a view. While _webviewobject is set, later calls do
    /// nothing and their callback is never wired. The request type is always Login.
    /// </summary>
    protected void CreateWebView(string loadUrl, SocialNetworkType type, Action<string> callback)
    {
        if (_webviewobject == null)
        {
            Debug.Log(loadUrl);
            var go = new GameObject("WebView");
            var webview = go.AddComponent<WebViewObject>();
            webview.Init(callback);
            _webviewobject = webview;

            webview.SetRequestType(type, SocialNetworkRequest.Login);
            webview.LoadURL(loadUrl);
        }
    }

    /// <summary>
    /// Same single-view rule as the other overload. LoadURLRedirect receives redirectUrl first and
    /// loadUrl second.
    /// </summary>
    protected void CreateWebView(string loadUrl, string redirectUrl, SocialNetworkType type, Action<string> callback)
    {
        if (_webviewobject == null)
        {
            var go = new GameObject("WebView");
            var webview = go.AddComponent<WebViewObject>();
            webview.Init(callback);
            _webviewobject = webview;


            webview.SetRequestType(type, SocialNetworkRequest.Login);
            webview.LoadURLRedirect(redirectUrl, loadUrl);
            Debug.Log(loadUrl);
        }
    }

    /// <summary>
    /// Resets cookies only when no view exists yet. The view it creates is kept in _webviewobject,
    /// so a later CreateWebView on this adapter finds it and skips loading. If a view already
    /// exists, the callback is not called.
    /// </summary>
    protected void ResetCookes(Action callback)
    {
        if (_webviewobject == null)
        {
            var go = new GameObject("WebView");
            var webview = go.AddComponent<WebViewObject>();
            webview.Init();
            _webviewobject = webview;

            _webviewobject.ResetCookies(callback);
        }
    }

    /// <summary>
    /// Success carries the body text, Error carries the WWW error text and Timeout carries
    /// "Timeout". Any other type leaves Code 0 (UNKNOWN_ERROR) and Text null.
    /// </summary>
    protected BaseResponse GetBaseResponeFromHttp(HttpResponse httpResponse)
    {
        var response = new BaseResponse();
        switch (httpResponse.Type)
        {
            case HttpResponseType.Success:
                response.Code = BaseResponse.CODE_SUCCESS;
                response.Text = httpResponse.www.text;
                break;
            case HttpResponseType.Timeout:
                response.Code = BaseResponse.CODE_TIMEOUT;
                response.Text = "Timeout";
                break;
            case HttpResponseType.Error:
                response.Code = BaseResponse.CODE_HTTP_ERROR;
                response.Text = httpResponse.www.error;
                break;
        }

        return response;
    }

    /// <summary>
    /// Returns the profile last cached by a subclass; null until one has been stored.
    /// </summary>
    public SocialProfile GetUserProfile()
    {
        return _userProfile;
    }

    public virtual void ClearLoginData()
    {
    }
}


/// <summary>
/// Code defaults to 0, which equals UNKNOWN_ERROR, so a handler that never assigns Code reports an
/// unknown error. Success is 10 and the error codes are negative.
/// </summary>
public class BaseResponse
{
    public string Text;
    public int Code;

    public const int UNKNOWN_ERROR = 0;

    public const int CODE_SUCCESS = 10;
    public const int CODE_TIMEOUT = -12;
    public const int CODE_HTTP_ERROR = -11;
}


/// <summary>
/// IsTryRefreshSession is set by the Facebook adapter on responses that come from checking a saved
/// token rather than from an interactive login.
/// </summary>
public class LoginResponse : BaseResponse
{
    public string UserId;
    public string AppId;
    public string AccessToken;
    public string SecretKey;

    public SocialNetworkType Type;
    public bool IsTryRefreshSession;
    public bool RewardToken;

    public const int CODE_CANCEL = -13;
}

public class FriendsListResponse : BaseResponse
{
    public List<SocialProfile> FriendsList;
}

public class InitResponse : BaseResponse
{
    public const int CODE_LOGIN = 77;
    public const int CODE_WRONG_TOKEN = -15;
    public const int CODE_NOT_LOGINED_BEFORE = -88;
}

public class ProfileResponse : BaseResponse
{
    public SocialProfile Profile;
}
