using IntegrationData.HttpUtils;
using JsonObject;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Adapter for the OK network on mobile. It signs in through OK's sign-in page in the web view,
/// calls OK's REST API, and reports results through BaseResponse codes: 10 for success, -11 for an
/// error (also an answer that carries an "error_code"), -12 for a timeout and -13 for a cancelled
/// sign-in.
/// </summary>
public class OKMobileAdapter : BaseSocialAdapter
{
	public const string OK_KEY = "OK";

	private const string OKAPI = "https://api.ok.ru/fb.do?";

	private const string LOGIN_URL = "https://connect.ok.ru/oauth/authorize?";

	private const string PROFILE_FIELDS = "uid,first_name,last_name,name,gender,age,location,pic128x128";

	/// <summary>
	/// users.getInfo takes at most this many ids in one call.
	/// </summary>
	private const int MAX_PROFILES = 100;

	private string _publicKey;

	public OKMobileAdapter(AsyncProcessor asyncProcessor) : base(asyncProcessor)
	{
	}

	/// <summary>
	/// OK names an app by its id (AppId), its public key (PublicKey, sent with every call) and its
	/// secret key (AppKey, which signs the calls).
	/// </summary>
	public override void Init(SocialNetworkAppData data, float timeout)
	{
		base.Init(data, timeout);
		_publicKey = data.PublicKey;
	}

	public override LoginResponse GetAuthData()
	{
		LoginResponse authData = base.GetAuthData();
		authData.Type = SocialNetworkType.OK;
		return authData;
	}

	public override void Login(Action<LoginResponse> callback)
	{
		DefaultLogin(callback);
	}

	public override void LoginForce(Action<LoginResponse> callback)
	{
		DefaultLogin(callback);
	}

	/// <summary>
	/// The page ends at the redirect URI (the game's OK link) with "#access_token=..." when the
	/// user allows the app.
	/// </summary>
	private void DefaultLogin(Action<LoginResponse> callback)
	{
		string url = LOGIN_URL + "client_id=" + _appId + "&scope=" + WWW.EscapeURL(_scope) + "&response_type=token&layout=m&redirect_uri="
			+ WWW.EscapeURL(Constants.APP_LINK_OK);
		CreateWebView(url, SocialNetworkType.OK, delegate(string result)
		{
			GetTokenCallback(result, callback);
		});
	}

	/// <summary>
	/// A page closed without a token is a cancel (-13). The user id comes from the profile, so the
	/// login finishes when the profile request returns.
	/// </summary>
	private void GetTokenCallback(string webViewString, Action<LoginResponse> callback)
	{
		foreach (string pair in (webViewString ?? string.Empty).Split('#', '&', '?'))
		{
			string[] parts = pair.Split('=');
			if (parts.Length == 2 && parts[0] == "access_token")
			{
				_accessToken = parts[1];
				IsLogined = true;
				GetUserProfile(new GetProfileOptions(), delegate(ProfileResponse profileResponse)
				{
					OnGetUserProfileTokenFinished(profileResponse, callback);
				});
				return;
			}
		}
		callback(new LoginResponse
		{
			Code = LoginResponse.CODE_CANCEL,
			Text = "Cancel",
			Type = SocialNetworkType.OK
		});
	}

	/// <summary>
	/// Only a loaded profile saves the token and user id to PlayerPrefs; other codes are passed on.
	/// </summary>
	private void OnGetUserProfileTokenFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
	{
		LoginResponse loginResponse = new LoginResponse
		{
			Code = profileResponse.Code,
			Text = profileResponse.Text,
			Type = SocialNetworkType.OK
		};
		if (profileResponse.Code == BaseResponse.CODE_SUCCESS)
		{
			_userProfile = profileResponse.Profile;
			_userID = _userProfile.Uid;
			BaseAuthData authData = new BaseAuthData();
			authData.access_token = _accessToken;
			authData.user_id = _userID;
			PlayerPrefs.SetString(OK_KEY, Encrypt(authData.GetJson().serialized));
			loginResponse.AccessToken = _accessToken;
			loginResponse.UserId = _userID;
		}
		callback(loginResponse);
	}

	/// <summary>
	/// The saved login and OK's cookies are cleared, so the next login shows the sign-in page again.
	/// </summary>
	public override void Logout(Action<BaseResponse> callback)
	{
		IsLogined = false;
		ClearLoginData();
		ResetCookes(delegate
		{
			callback(new BaseResponse
			{
				Code = BaseResponse.CODE_SUCCESS,
				Text = "Logged out"
			});
		});
	}

	public override void ClearLoginData()
	{
		PlayerPrefs.DeleteKey(OK_KEY);
	}

	/// <summary>
	/// The token is good (10) when the user it belongs to is the given one; another user leaves
	/// code 0.
	/// </summary>
	public override void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
	{
		Call("users.getCurrentUser", new Dictionary<string, string> { { "fields", PROFILE_FIELDS } }, accessToken, delegate(BaseResponse response)
		{
			if (response.Code == BaseResponse.CODE_SUCCESS)
			{
				SocialProfile profile = ReadProfile(new JSON(response.Text));
				if (profile.Uid == userId)
				{
					_userProfile = profile;
				}
				else
				{
					response.Code = BaseResponse.UNKNOWN_ERROR;
				}
			}
			callback(response);
		});
	}

	public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
	{
		Call("users.getCurrentUser", new Dictionary<string, string> { { "fields", PROFILE_FIELDS } }, _accessToken, delegate(BaseResponse response)
		{
			ProfileResponse profileResponse = new ProfileResponse { Code = response.Code, Text = response.Text };
			if (response.Code == BaseResponse.CODE_SUCCESS)
			{
				profileResponse.Profile = ReadProfile(new JSON(response.Text));
			}
			callback(profileResponse);
		});
	}

	/// <summary>
	/// InApp gives the friends who use the app (friends.getAppUsers, {"uids":[..]}); otherwise all
	/// friends (friends.get, an array of ids), from which the caller drops the app friends. Their
	/// profiles come from users.getInfo.
	/// </summary>
	public override void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
	{
		Call(options.InApp ? "friends.getAppUsers" : "friends.get", new Dictionary<string, string>(), _accessToken, delegate(BaseResponse response)
		{
			if (response.Code != BaseResponse.CODE_SUCCESS)
			{
				callback(new FriendsListResponse { Code = response.Code, Text = response.Text });
				return;
			}
			GetProfiles(options.InApp ? new JSON(response.Text).ToArray<string>("uids") : ReadArray<string>(response.Text), callback);
		});
	}

	/// <summary>
	/// No ids give an empty list with code 10 and no request.
	/// </summary>
	private void GetProfiles(string[] uids, Action<FriendsListResponse> callback)
	{
		FriendsListResponse friendsListResponse = new FriendsListResponse
		{
			Code = BaseResponse.CODE_SUCCESS,
			FriendsList = new List<SocialProfile>()
		};
		if (uids.Length == 0)
		{
			callback(friendsListResponse);
			return;
		}
		Dictionary<string, string> args = new Dictionary<string, string>
		{
			{ "uids", string.Join(",", uids, 0, Math.Min(uids.Length, MAX_PROFILES)) },
			{ "fields", PROFILE_FIELDS }
		};
		Call("users.getInfo", args, _accessToken, delegate(BaseResponse response)
		{
			friendsListResponse.Code = response.Code;
			friendsListResponse.Text = response.Text;
			if (response.Code == BaseResponse.CODE_SUCCESS)
			{
				foreach (JSON person in ReadArray<JSON>(response.Text))
				{
					friendsListResponse.FriendsList.Add(ReadProfile(person));
				}
			}
			callback(friendsListResponse);
		});
	}

	/// <summary>
	/// Posts the message, with the link when there is one, as a topic on the user's feed
	/// (mediatopic.post). A link shows its page's own preview, so picture and title are not sent.
	/// </summary>
	public override void PostWall(PostWallData post, Action<BaseResponse> callback)
	{
		post.GetData(SocialNetworkType.OK, out string message, out string link, out _, out _);
		List<JSON> media = new List<JSON> { Media("text", "text", message) };
		if (!string.IsNullOrEmpty(link))
		{
			media.Add(Media("link", "url", link));
		}
		JSON attachment = new JSON();
		attachment.fields.Add("media", media.ToArray());
		Call("mediatopic.post", new Dictionary<string, string> { { "type", "USER" }, { "attachment", attachment.serialized } }, _accessToken, callback);
	}

	private static JSON Media(string type, string key, string value)
	{
		JSON media = new JSON();
		media.fields.Add("type", type);
		media.fields.Add(key, value);
		return media;
	}

	/// <summary>
	/// Invites the friends in UserIds who do not use the app yet (friends.appInvite).
	/// </summary>
	public override void Invite(InviteData invite, Action<BaseResponse> callback)
	{
		SendToFriends("friends.appInvite", invite, callback);
	}

	/// <summary>
	/// Sends the request to the friends in UserIds who use the app (friends.appSuggest).
	/// </summary>
	public override void AppRequest(InviteData requestData, Action<BaseResponse> callback)
	{
		SendToFriends("friends.appSuggest", requestData, callback);
	}

	private void SendToFriends(string method, InviteData data, Action<BaseResponse> callback)
	{
		data.GetData(SocialNetworkType.OK, out string message, out _);
		Dictionary<string, string> args = new Dictionary<string, string>
		{
			{ "uids", string.Join(",", data.UserIds) },
			{ "text", message }
		};
		Call(method, args, _accessToken, callback);
	}

	/// <summary>
	/// Calls a REST method. Every call is signed: sig is the MD5 of the parameters sorted by name as
	/// "name=value" (the token left out), followed by the MD5 of the token and the app's secret key.
	/// OK refuses a call with HTTP 200 and an "error_code", which gives -11.
	/// </summary>
	private void Call(string method, Dictionary<string, string> args, string accessToken, Action<BaseResponse> callback)
	{
		args.Add("application_key", _publicKey);
		args.Add("format", "json");
		args.Add("method", method);
		List<string> names = new List<string>(args.Keys);
		names.Sort(string.CompareOrdinal);
		StringBuilder signed = new StringBuilder();
		StringBuilder url = new StringBuilder(OKAPI);
		foreach (string name in names)
		{
			signed.Append(name).Append('=').Append(args[name]);
			url.Append(name).Append('=').Append(WWW.EscapeURL(args[name])).Append('&');
		}
		signed.Append(Md5(accessToken + _appKey));
		url.Append("sig=").Append(Md5(signed.ToString())).Append("&access_token=").Append(accessToken);
		StartWebRequest(new HttpRequest
		{
			Url = url.ToString()
		}, delegate(HttpResponse httpResponse)
		{
			BaseResponse response = GetBaseResponeFromHttp(httpResponse);
			if (response.Code == BaseResponse.CODE_SUCCESS && response.Text.Contains("\"error_code\""))
			{
				response.Code = BaseResponse.CODE_HTTP_ERROR;
			}
			callback(response);
		});
	}

	private static string Md5(string text)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
	}

	/// <summary>
	/// A bare JSON array, read through an object that holds it.
	/// </summary>
	private static T[] ReadArray<T>(string text)
	{
		return new JSON("{\"list\":" + text + "}").ToArray<T>("list");
	}

	/// <summary>
	/// An OK user. Gender "female" and "male" give the Sex values 1 and 2 that SocialProfile uses.
	/// </summary>
	private static SocialProfile ReadProfile(JSON json)
	{
		string gender = json.ToString("gender");
		JSON location = json.ToJSON("location");
		return new SocialProfile
		{
			Uid = json.ToString("uid"),
			Name = json.ToString("name"),
			FirstName = json.ToString("first_name"),
			LastName = json.ToString("last_name"),
			PictureUrl = json.ToString("pic128x128"),
			City = location.ToString("city"),
			Country = location.ToString("countryName"),
			Sex = gender == "female" ? 1 : gender == "male" ? 2 : 0,
			Age = json.ToInt("age")
		};
	}
}
