/*
 * Implements the Facebook adapter for mobile by combining Facebook Unity SDK calls (login, feed
 * share, app requests, logout) with direct Graph API HTTP calls made through the base coroutine
 * helper (token check, profile, friends). Login first tries a token saved in PlayerPrefs and
 * checks it against /me, falling back to the SDK login dialog. A successful SDK login then fetches
 * the profile to learn the user id and saves the token and id together. App requests go out in
 * batches of at most 40 recipients, with progress kept in three fields between SDK callbacks. The
 * classes at the end parse Graph JSON into profile and picture objects.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using IntegrationData.HttpUtils;
using JsonObject;

using UnityEngine;

public class FacebookMobileAdapter : BaseSocialAdapter {
    /// <summary>
    /// Graph API base URL; PrepareRequest appends a path such as "/me" and the query arguments to
    /// it.
    /// </summary>
    private const string FBAPI = "https://graph.facebook.com/v2.6";
    /// <summary>
    /// Field list requested for the profile and friends calls; FacebookSocialProfile.ReadFromJson
    /// reads these same names.
    /// </summary>
    private const string PROFILE_FORMAT = "name,picture.width(100).height(100),first_name,last_name,gender,location,birthday,age_range";

    private const string INVITABLE_FRIENDS = "me/invitable_friends?fields=name,picture.width(100).height(100),first_name,last_name";

    private const string FB_KEY = "FB";

    /// <summary>
    /// Maximum recipients passed to one FB.AppRequest call by CicleAppRequest.
    /// </summary>
    private const int APP_REQUESTS_COUNT = 40;

    private List<string> permissions;

    public FacebookMobileAdapter(AsyncProcessor asyncProcessor) : base(asyncProcessor) {
    }

    public override void Init(SocialNetworkAppData data, float timeout) {
        base.Init(data, timeout);
        // Splits the comma-separated scope into permission names and drops empty entries; for
        // example, "public_profile,,email" gives two entries. A null scope gives an empty list.
        permissions = new List<string>((_scope ?? string.Empty).Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries));
    }

    public override LoginResponse GetAuthData() {
        var response = base.GetAuthData();
        response.Type = SocialNetworkType.FB;
        return response;
    }

    public override void Login(Action<LoginResponse> callback) {
        LoginOrCheckTonken(callback);
    }

    public override void LoginForce(Action<LoginResponse> callback) {
        FacebookLogin(callback);
    }

    /// <summary>
    /// With no saved data, goes straight to SDK login. Otherwise it checks the saved token: success
    /// restores the session without UI, timeout is reported as is, and an HTTP error falls back to
    /// SDK login. Any other code, such as 0 from an id mismatch, matches no case and reaches the
    /// callback as Code 0.
    /// </summary>
    private void LoginOrCheckTonken(Action<LoginResponse> callback) {
        var savedData = LoadLoginData();
        if (savedData == null) {
            FacebookLogin(callback);
            return;
        }

        CheckToken(savedData.access_token, savedData.user_id, result => {
            var response = new LoginResponse() {IsTryRefreshSession = true};
            switch (result.Code) {
                case BaseResponse.CODE_SUCCESS:
                    response.Code = BaseResponse.CODE_SUCCESS;
                    _accessToken = savedData.access_token;
                    _userID = savedData.user_id;
                    IsLogined = true;
                    response.AccessToken = savedData.access_token;
                    response.UserId = savedData.user_id;
                    response.Type = SocialNetworkType.FB;
                    response.Text = "Restore session";
                    break;
                case BaseResponse.CODE_TIMEOUT:
                    response.Code = BaseResponse.CODE_TIMEOUT;
                    response.Text = "Timeout";
                    break;
                case BaseResponse.CODE_HTTP_ERROR:
                    // The return skips the callback below, so the caller receives only the SDK
                    // login's result.
                    FacebookLogin(callback);
                    return;
            }
            callback(response);
        });
    }

    /// <summary>
    /// IsLogined is cleared at once, but the callback arrives about 1 s later from a coroutine. The
    /// saved PlayerPrefs entry is removed only by ClearLoginData.
    /// </summary>
    public override void Logout(Action<BaseResponse> callback) {
        FB.LogOut();
        IsLogined = false;
        _asyncProcessor.StartCoroutine(WaitAfterLogout(callback));
    }

    /// <summary>
    /// Requests /me with the given token; OnCheckTokenFinished succeeds only if the returned id
    /// equals userId. The token travels in the query string.
    /// </summary>
    public override void CheckToken(string accessToken, string userId, Action<BaseResponse> callback) {
        var uri = PrepareRequest("/me", new Dictionary<string, string>(2) {
            {"fields", PROFILE_FORMAT},
            {"access_token", accessToken}
        });


        var httpRequest = new HttpRequest() {Url = uri};
        StartWebRequest(httpRequest, response => { OnCheckTokenFinished(response, userId, callback); });
    }

    public override void PostWall(PostWallData post, Action<BaseResponse> postwallCallback) {
        string message = string.Empty;
        string pictureUrl = string.Empty;
        string link = string.Empty;
        string title = string.Empty;

        // GetData's outs are message, link, picture, title; here "link" becomes the share link
        // Uri and "pictureUrl" the picture.
        post.GetData(SocialNetworkType.FB, out message, out link, out pictureUrl, out title);

        Debug.Log(title);

        // Link and picture must be absolute URIs; new Uri throws on empty or relative text before
        // FeedShare is called.
        var linkUri = new Uri(link);

        FB.FeedShare(
            string.Empty,
            linkUri,
            title,
            message,
            string.Empty,
            new Uri(pictureUrl),
            string.Empty, delegate(IShareResult fbResult) {
                var response = new BaseResponse();

                // An SDK error gives CODE_HTTP_ERROR. With no error, a raw result whose
                // "cancelled" is true gives UNKNOWN_ERROR with no text, and anything else gives
                // CODE_SUCCESS with the raw result as Text.
                if (string.IsNullOrEmpty(fbResult.Error) == false) {
                    response.Code = BaseResponse.CODE_HTTP_ERROR;
                    response.Text = fbResult.Error;
                }
                else {
                    var json = new JSON(fbResult.RawResult);
                    if (json.ToBoolean("cancelled")) {
                        response.Code = BaseResponse.UNKNOWN_ERROR;
                    }
                    else {
                        response.Code = BaseResponse.CODE_SUCCESS;
                        response.Text = fbResult.RawResult;
                    }
                }

                postwallCallback(response);
            });
    }

    /// <summary>
    /// Posts to /me/feed as a form POST with the token in the URL. Picture and link are added only
    /// when non-empty; the result is interpreted by OnWallPostFinished.
    /// </summary>
    private void PostWallProxy(PostWallData post, Action<BaseResponse> callback) {
        string message = string.Empty;
        string picture = string.Empty;
        string link = string.Empty;
        string title = string.Empty;

        post.GetData(SocialNetworkType.FB, out message, out link, out picture, out title);

        var form = new WWWForm();
        var prepareRequestArgs = new Dictionary<string, string>() {{"access_token", _accessToken}};

        form.AddField("message", message);
        if (string.IsNullOrEmpty(picture) == false) {
            form.AddField("picture", picture);
        }

        if (string.IsNullOrEmpty(link) == false) {
            form.AddField("link", link);
        }

        var request = new HttpRequest() {Form = form, Url = PrepareRequest("/me/feed", prepareRequestArgs)};
        StartWebRequest(request, response => { OnWallPostFinished(response, callback); });
    }

    /// <summary>
    /// InApp false queries invitable_friends and true queries friends. One request with limit 100
    /// is made, and no further pages are fetched.
    /// </summary>
    public override void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback) {
        var requestArgs = new Dictionary<string, string>(2);

        requestArgs.Add("access_token", _accessToken);
        requestArgs.Add("fields", PROFILE_FORMAT);
        requestArgs.Add("limit", "100");

        var requestString = string.Empty;
        if (options.InApp == false) {
            requestString = PrepareRequest("/me/invitable_friends", requestArgs);
        }
        else {
            requestString = PrepareRequest("/me/friends", requestArgs);
        }

        PreformGetFriends(requestString, callback, options.InApp);
    }

    /// <summary>
    /// The log call strips the query so the token stays out of the log. The result is also cached
    /// in _userProfile by OnGetProfileFinished.
    /// </summary>
    public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback) {
        var requestArgs = new Dictionary<string, string> {
            {"fields", PROFILE_FORMAT},
            {"access_token", _accessToken},
        };

        var requestString = PrepareRequest("/me", requestArgs);

        var httpRequest = new HttpRequest() {Url = requestString};
        Debug.Log(StripQuery(httpRequest.Url));
        StartWebRequest(httpRequest, httpResponse => { OnGetProfileFinished(httpResponse, callback); });
    }

    /// <summary>
    /// A batch succeeds only with no SDK error and a non-empty "request" id. A failure is reported
    /// at once and later batches are not sent. On success, while recipients remain, the next batch
    /// is sent with the stored data and callback, and only the last batch's success reaches the
    /// caller.
    /// </summary>
    private void OnAppRequestFinished(IAppRequestResult fbResult, Action<BaseResponse> callback) {
        var response = new BaseResponse();

        response.Code = BaseResponse.UNKNOWN_ERROR;
        if (string.IsNullOrEmpty(fbResult.Error) == false) {
            response.Code = BaseResponse.CODE_HTTP_ERROR;
            response.Text = fbResult.Error;
        }
        else {
            var jsonResult  = new FacebookRequestResponse();
            jsonResult.ReadFromJson(fbResult.RawResult);

            if (string.IsNullOrEmpty(jsonResult.request) == false) {
                response.Code = BaseResponse.CODE_SUCCESS;
            }
            response.Text = fbResult.RawResult;
        }

        if (response.Code != BaseResponse.CODE_SUCCESS) {
            callback(response);
        }
        else {
            if (_appRequestIndex < _appRequestData.UserIds.Length) {
                CicleAppRequest(_appRequestData, _appRequestCallback, _appRequestIndex);
            }
            else {
                callback(response);
            }
        }
    }

    /// <summary>
    /// Uses the permissions parsed in Init, so Init must run before any login.
    /// </summary>
    private void FacebookLogin(Action<LoginResponse> callback) {
        FB.LogInWithReadPermissions(permissions, fbResult => { OnFacebookLoginFinished(fbResult, callback); });
    }

    private void OnFacebookLoginFinished(ILoginResult fbResult, Action<LoginResponse> callback) {
        var response = new LoginResponse();
        if (string.IsNullOrEmpty(fbResult.Error) == false) {
            response.Code = BaseResponse.CODE_HTTP_ERROR;
            response.Text = fbResult.Error;
            callback(response);
            return;
        }

        // No error while the SDK reports not logged in is treated as the user cancelling, with
        // CODE_CANCEL.
        if (FB.IsLoggedIn == true) {
            GetTokenCallback(fbResult.AccessToken.TokenString, callback);
        }
        else {
            response.Code = LoginResponse.CODE_CANCEL;
            response.Text = "Cancel";
            callback(response);
        }
    }

    /// <summary>
    /// The token is stored before the profile fetch because GetUserProfile reads _accessToken.
    /// </summary>
    private void GetTokenCallback(string accessToken, Action<LoginResponse> callback) {
        if (string.IsNullOrEmpty(accessToken) == true) {
            var response = new LoginResponse() {Code = BaseResponse.UNKNOWN_ERROR, Text = "failed to get token form facebook sdk"};
            callback(response);
            return;
        }

        _accessToken = accessToken;

        GetUserProfile(new GetProfileOptions(), socialProfile => { OnTokenGetProfileFinished(socialProfile, callback); });
    }

    /// <summary>
    /// On success the user id comes from the profile's Uid and is saved with the token. On failure
    /// only Code is copied, Text stays null, IsLogined is unchanged and _accessToken keeps the new
    /// token.
    /// </summary>
    private void OnTokenGetProfileFinished(ProfileResponse profileResponse, Action<LoginResponse> callback) {
        var response = new LoginResponse();
        if (profileResponse.Code == BaseResponse.CODE_SUCCESS) {
            IsLogined = true;
            var authData = new BaseAuthData();
            authData.access_token = _accessToken;
            authData.user_id = profileResponse.Profile.Uid;

            _userID = profileResponse.Profile.Uid;

            SaveLoginData(authData);

            response.Code = BaseResponse.CODE_SUCCESS;
            response.AccessToken = _accessToken;
            response.UserId = _userID;
            response.Type = SocialNetworkType.FB;
            response.Text = profileResponse.Text;
        }
        else {
            response.Code = profileResponse.Code;
        }

        callback(response);
    }

    private System.Collections.IEnumerator WaitAfterLogout(Action<BaseResponse> callback) {
        yield return new WaitForSeconds(1f);
        callback(new BaseResponse {Code = BaseResponse.CODE_SUCCESS});
    }

    /// <summary>
    /// Success requires the returned id to match the expected one; on a mismatch Code stays 0
    /// (UNKNOWN_ERROR) with no text. A match also caches the profile.
    /// </summary>
    private void OnCheckTokenFinished(HttpResponse response, string id, Action<BaseResponse> callback) {
        var outResponse = new BaseResponse();
        switch (response.Type) {
            case HttpResponseType.Timeout:
                outResponse.Text = "Timeout";
                outResponse.Code = BaseResponse.CODE_TIMEOUT;
                break;
            case HttpResponseType.Success:
                var profile = new FacebookSocialProfile();
                var json = new JSON(response.www.text);
                profile.ReadFromJson(json);
                if (profile.id == id) {
                    outResponse.Code = BaseResponse.CODE_SUCCESS;
                    _userProfile = profile;
                }
                break;
            case HttpResponseType.Error:
                outResponse.Text = response.www.error;
                outResponse.Code = BaseResponse.CODE_HTTP_ERROR;
                break;
        }

        callback(outResponse);
    }

    /// <summary>
    /// Success is judged only by the body containing the text "id"; any other body leaves
    /// UNKNOWN_ERROR. Error responses carry no Text.
    /// </summary>
    private void OnWallPostFinished(HttpResponse response, Action<BaseResponse> callback) {
        if (response.www != null) {
            Debug.Log(response.www.text);
        }
        var outResponse = new BaseResponse();
        outResponse.Code = BaseResponse.UNKNOWN_ERROR;
        switch (response.Type) {
            case HttpResponseType.Error:
                outResponse.Code = BaseResponse.CODE_HTTP_ERROR;
                break;
            case HttpResponseType.Success:
                if (response.www.text.Contains("id") == true) {
                    outResponse.Code = BaseResponse.CODE_SUCCESS;
                }
                break;
            case HttpResponseType.Timeout:
                outResponse.Text = "Timeout";
                outResponse.Code = BaseResponse.CODE_TIMEOUT;
                break;
        }

        callback(outResponse);
    }

    private void PreformGetFriends(string requestString, Action<FriendsListResponse> callback, bool reqInstalled) {
        StartWebRequest(new HttpRequest() {Url = requestString}, response => { OnGetFriendsFinished(response, callback, reqInstalled); });
    }

    /// <summary>
    /// On Success, Text is set to the whole response body and the parsed entries become
    /// FriendsList. Each item of data is treated as a FacebookSocialProfile.
    /// </summary>
    private void OnGetFriendsFinished(HttpResponse response, Action<FriendsListResponse> callback, bool reqInstalled) {
        var outResponse = new FriendsListResponse();
        switch (response.Type) {
            case HttpResponseType.Timeout:
                outResponse.Code = BaseResponse.CODE_TIMEOUT;
                outResponse.Text = "Timeout";
                break;
            case HttpResponseType.Success:
                outResponse.Code = BaseResponse.CODE_SUCCESS;
                outResponse.Text = response.www.text;

                var friendsList = new FacebookProfileList();
                var json = new JSON(response.www.text);
                friendsList.ReadFromJson(json);
                List<SocialProfile> profiles = new List<SocialProfile>();
                foreach (FacebookSocialProfile profile in friendsList.data) {
                    if (reqInstalled && profile.installed) {
                        profiles.Add(profile);
                    }
                    else { //NOTE всех друзей
                        profiles.Add(profile);
                    }
                }

                outResponse.FriendsList = profiles;
                break;
            case HttpResponseType.Error:
                outResponse.Code = BaseResponse.CODE_HTTP_ERROR;
                outResponse.Text = response.www.error;
                break;
        }

        callback(outResponse);
    }

    /// <summary>
    /// On Success the raw body is logged, parsed, returned and cached as the adapter's current
    /// profile.
    /// </summary>
    private void OnGetProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback) {
        var profileResponse = new ProfileResponse();
        switch (httpResponse.Type) {
            case HttpResponseType.Timeout:
                profileResponse.Code = BaseResponse.CODE_TIMEOUT;
                profileResponse.Text = "Timeout";
                break;
            case HttpResponseType.Success:
                Debug.Log(httpResponse.www.text);
                var profile = new FacebookSocialProfile();
                var json = new JSON(httpResponse.www.text);
                profile.ReadFromJson(json);
                profileResponse.Text = httpResponse.www.text;
                profileResponse.Code = BaseResponse.CODE_SUCCESS;
                profileResponse.Profile = profile;
                _userProfile = profileResponse.Profile;
                break;
            case HttpResponseType.Error:
                profileResponse.Code = BaseResponse.CODE_HTTP_ERROR;
                profileResponse.Text = httpResponse.www.error;
                break;
        }

        callback(profileResponse);
    }

    /// <summary>
    /// Invites are sent as app requests to invite.UserIds.
    /// </summary>
    public override void Invite(InviteData invite, Action<BaseResponse> callback) {
        AppRequest(invite, callback);
    }

    private int _appRequestIndex;
    private InviteData _appRequestData;
    private Action<BaseResponse> _appRequestCallback;

    /// <summary>
    /// Resets the batch state kept in the three fields above. UserIds must be non-null, and
    /// starting a second request before the first finishes replaces the stored data and callback.
    /// </summary>
    public override void AppRequest(InviteData requestData, Action<BaseResponse> callback) {
        _appRequestIndex = 0;
        _appRequestData = requestData;
        _appRequestCallback = callback;

        CicleAppRequest(requestData, callback, _appRequestIndex);
    }

    private void CicleAppRequest(InviteData requestData, Action<BaseResponse> callback, int firstIndex) {
        // Count is the number of ids remaining, capped at 40. For example, 95 ids are sent as 40,
        // 40 and 15 from indexes 0, 40 and 80. An empty array gives count 0 and one request with
        // no recipients.
        int count = requestData.UserIds.Length - firstIndex <= APP_REQUESTS_COUNT ? requestData.UserIds.Length - firstIndex : APP_REQUESTS_COUNT;

        var to = new string[count];
        for (int i = 0; i < count; i++) {
            to[i] = requestData.UserIds[firstIndex + i];
        }

        // The index is advanced before the SDK call so OnAppRequestFinished can compare it with
        // UserIds.Length to decide whether more remain.
        _appRequestIndex += count;

        var message = string.Empty;
        var link = string.Empty;
        requestData.GetData(SocialNetworkType.FB, out message, out link);

        FB.AppRequest(message, to, null, null, null, string.Empty, string.Empty,

            delegate(IAppRequestResult fbResult) { OnAppRequestFinished(fbResult, callback); });
    }


    /// <summary>
    /// Builds FBAPI + query + "?" followed by key=value pairs joined with '&amp;', then trims the
    /// trailing '&amp;'. Values are inserted as given, so they must already be URL-safe. With no
    /// args the URL ends in "?".
    /// </summary>
    private string PrepareRequest(string query, Dictionary<string, string> args = null) {
        var builder = new System.Text.StringBuilder();
        builder.Append(FBAPI);
        builder.AppendFormat("{0}?", query);
        if (args != null) {
            foreach (var keyValuePair in args) {
                builder.AppendFormat("{0}={1}&", keyValuePair.Key, keyValuePair.Value);
            }
        }

        return builder.ToString().Trim('&');
    }

    /// <summary>
    /// Serializes the auth JSON, passes it through Encrypt and stores it under FB_KEY; the "VK" key
    /// is also set to an empty string.
    /// </summary>
    private void SaveLoginData(BaseAuthData data) {
        var encrypred = Encrypt(data.GetJson().serialized);

        PlayerPrefs.SetString("VK", string.Empty);
        PlayerPrefs.SetString(FB_KEY, encrypred);
    }

    /// <summary>
    /// Returns null when the key is missing or the stored text is empty, which sends Login down the
    /// SDK login path.
    /// </summary>
    private BaseAuthData LoadLoginData() {
        if (PlayerPrefs.HasKey(FB_KEY) == false)
            return null;

        var decripted = Decrypt(PlayerPrefs.GetString(FB_KEY));
        if (string.IsNullOrEmpty(decripted) == false) {
            var authJson = new JsonObject.JSON(decripted);
            var authData = new BaseAuthData();
            authData.ReadFromJson(authJson);
            return authData;
        }

        return null;
    }

    /// <summary>
    /// After this the next Login skips the token check and opens SDK login.
    /// </summary>
    public override void ClearLoginData() {
        PlayerPrefs.DeleteKey(FB_KEY);
    }

    /// <summary>
    /// Does nothing until the SDK reports it is initialized.
    /// </summary>
    public static void Activate() {
        if (FB.IsInitialized == true) {
            FB.ActivateApp();
        }
    }
}

/// <summary>
/// Parses the SDK's raw app-request result; a non-empty request id is what marks a batch as
/// successful.
/// </summary>
public class FacebookRequestResponse {
    public string request;
    public string [] to;

    public void ReadFromJson(string json) {
        var jsonObj = new JSON(json);
        request = jsonObj.ToString("request");
        to = jsonObj.ToArray<string>("to");
    }
}

/// <summary>
/// Parses one Graph user object and copies the values into the inherited SocialProfile members.
/// </summary>
public class FacebookSocialProfile : SocialProfile {
    public string first_name;
    public string last_name;
    public string name;
    public string id;
    public FacebookPicture picture;
    public bool installed;
    public string gender;
    public string birthday;
    public string city;
    public string country;

    public const string TIME_FORMAT = "MM/dd/yyyy";

    public void ReadFromJson(JSON json) {
        name = json.ToString("name");
        id = json.ToString("id");
        installed = json.ToBoolean("installed");

        first_name = json.ToString("first_name");
        last_name = json.ToString("last_name");
        gender = json.ToString("gender");
        picture = new FacebookPicture();
        picture.ReadFromJson(json.ToJSON("picture"));

        birthday = json.ToString("birthday");

        Uid = id;
        Name = name;
        FirstName = first_name;
        LastName = last_name;
        PictureUrl = picture.data.url;
        // "female" maps to 1, "male" to 2, and anything else, including null, to 0.
        Sex = gender == "female" ? 1 : gender == "male" ? 2 : 0;

        string fullCityCountry = string.Empty;
        JSON locationJson = json.ToJSON("location");
        if (locationJson != null) {
            fullCityCountry = locationJson.ToString("name");
            if (string.IsNullOrEmpty(fullCityCountry) == false) {
                // The location name is split on commas and used only when there are at least two
                // parts. For example, "Paris, France" sets City "Paris" and Country "France",
                // while "Paris" alone leaves both unset; parts after the second are ignored.
                var temp = fullCityCountry.Split(',');
                if (temp.Length > 1) {
                    City = city = temp[0].Trim();
                    Country = country = temp[1].Trim();
                }
            }
        }
    }
}

/// <summary>
/// Graph nests the picture URL as picture.data.url; this class and FacebookPictureData mirror that
/// nesting.
/// </summary>
public class FacebookPicture {
    public FacebookPictureData data;

    public void ReadFromJson(JSON json) {
        data = new FacebookPictureData();
        data.ReadFromJson(json.ToJSON("data"));
    }
}

public class FacebookPictureData {
    public string url;
    public bool is_silhouette;

    public void ReadFromJson(JSON json) {
        url = json.ToString("url");
        is_silhouette = json.ToBoolean("is_silhouette");
    }
}
