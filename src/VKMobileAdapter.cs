/*
 * Connects the game to VK through the VK Unity SDK and VK's HTTP API. Login runs through the SDK's
 * events; the token is then parsed from a string and the user's profile is fetched before the
 * login is saved, encrypted, in PlayerPrefs. Friends, profiles, wall posts and group calls are
 * built as query URLs by PrepareRequest and sent with the base class's StartWebRequest, several of
 * them chaining one callback into the next step. App requests and help requests go through
 * VkApi.Call, and a VK error 17 opens a web view for the user's approval before the request is
 * resent. Per-flow state lives in fields, so starting a second app request or SDK login before the
 * first ends overwrites the first's callbacks.
 */
using com.playGenesis.VkUnityPlugin;
using IntegrationData.HttpUtils;
using JsonObject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;

public class VKMobileAdapter : BaseSocialAdapter
{
	/// <summary>
	/// Matches the PlayerPrefs key that SaveLoginData, LoadAuthData and ClearLoginData write as a
	/// literal "VK".
	/// </summary>
	public const string VK_KEY = "VK";

	/// <summary>
	/// Profile fields requested for friends in the users.get call made by
	/// OnGetFriendsArrayFinished.
	/// </summary>
	private const string PROFILE_FORMAT = "first_name,last_name,photo_medium,sex,bdate,city,country";

	private const string USERS_GET = "users.get";

	/// <summary>
	/// Same base that PrepareRequest prefixes as a literal when isAddVkApi is true.
	/// </summary>
	private const string VKAPI = "https://api.vk.com/method/";

	private const string LOGIN_URL = "https://oauth.vk.com/authorize?";

	/// <summary>
	/// Caller's callback for the current AppRequest chain. OnRequestCallback reports through it
	/// directly, and AppRequest replaces it each time it starts.
	/// </summary>
	private System.Action<BaseResponse> CALLBACK_REQUEST;

	private InviteData REQUEST_DATA;

	/// <summary>
	/// Next position in REQUEST_DATA.UserIds. Invite also resets and overwrites it.
	/// </summary>
	private int REQUEST_INDEX;

	/// <summary>
	/// Set only after a user approves a request in the error-17 web view. When the chain ends, it
	/// decides between success and HTTP error.
	/// </summary>
	private bool IS_ONE_SUCCESS_REQUEST;

	/// <summary>
	/// Pending receiver of the SDK login result. LoggedIn feeds it "access_token=&lt;token&gt;";
	/// AccessDenied and the resume timeout feed it null.
	/// </summary>
	private System.Action<string> _sdkLoginCallback;

	/// <summary>
	/// Invoked by the LoggedOut event; LogoutWithSDK stores it before asking the SDK to log out.
	/// </summary>
	private System.Action _sdkLogoutCallback;

	/// <summary>
	/// True from LoginWithSDK until an SDK login, logout or access-denied event arrives.
	/// OnApplicationPause reads it to decide whether to start the resume timeout.
	/// </summary>
	private bool _isLoginWithSDKStarted;

	/// <summary>
	/// Keeps OnApplicationPause from starting a second WaitCallback while one is already counting.
	/// </summary>
	private bool _isWaitTimeOutStarted;

	public VKMobileAdapter(AsyncProcessor asyncProcessor) : base(asyncProcessor)
	{
	}

	/// <summary>
	/// Zenject calls this after injection. The handlers stay on the shared VkApi.VkApiInstance
	/// until Dispose removes them, so the two must stay paired.
	/// </summary>
	[PostInject]
	public void Initialize()
	{
		VkApi.VkApiInstance.LoggedIn += VkApiInstance_LoggedIn;
		VkApi.VkApiInstance.LoggedOut += VkApiInstance_LoggedOut;
		VkApi.VkApiInstance.AccessDenied += VkApiInstance_AccessDenied;
	}

	public override void Dispose()
	{
		VkApi.VkApiInstance.LoggedIn -= VkApiInstance_LoggedIn;
		VkApi.VkApiInstance.LoggedOut -= VkApiInstance_LoggedOut;
		VkApi.VkApiInstance.AccessDenied -= VkApiInstance_AccessDenied;
	}

	/// <summary>
	/// Takes the base auth data and tags it as VK.
	/// </summary>
	public override LoginResponse GetAuthData()
	{
		LoginResponse authData = base.GetAuthData();
		authData.Type = SocialNetworkType.VK;
		return authData;
	}

	/// <summary>
	/// Login and LoginForce take the same SDK path; neither checks for a saved token first.
	/// </summary>
	public override void Login(Action<LoginResponse> callback)
	{
		DefaultLogin(callback);
	}

	public override void LoginForce(Action<LoginResponse> callback)
	{
		DefaultLogin(callback);
	}

	/// <summary>
	/// Local state is cleared at once, but callback runs only when the SDK raises LoggedOut,
	/// through _sdkLogoutCallback.
	/// </summary>
	public override void Logout(Action<BaseResponse> callback)
	{
		IsLogined = false;
		ClearLoginData();
		BaseResponse baseResponse = new BaseResponse();
		baseResponse.Code = BaseResponse.CODE_SUCCESS;
		baseResponse.Text = "Logged out";
		LogoutWithSDK(delegate
			{
				callback(baseResponse);
			});
	}

	/// <summary>
	/// Coroutine form of the SDK logout: it waits 0.3 seconds, then reports response once LoggedOut
	/// fires.
	/// </summary>
	private IEnumerator LogoutWithSdkDelay(Action<BaseResponse> callback, BaseResponse response)
	{
        yield return new WaitForSeconds(0.3f);
		LogoutWithSDK(delegate
		{
			callback(response);
		});
	}

	/// <summary>
	/// A post with no link uploads a picture and posts; a post that has a link goes out with its
	/// link and no picture.
	/// </summary>
	public override void PostWall(PostWallData post, Action<BaseResponse> callback)
	{
		post.GetData(SocialNetworkType.VK, out string message, out string link, out string imageURL, out string name);
		if (string.IsNullOrEmpty(link))
		{
			// UploadPhoto ends with one of two results: on success, the saved photo id in Text;
			// otherwise code 0 when photos.saveWallPhoto answered with text containing "error".
			UploadPhoto(imageURL, delegate(BaseResponse response)
			{
				switch (response.Code)
				{
				case BaseResponse.CODE_SUCCESS:
					PerformWallPost(message, name, response.Text, callback);
					break;
				// On code 0 the post goes out without a picture. link is empty on this branch, so
				// only the message is sent.
				case 0:
					PerformWallPost(message, link, null, callback);
					break;
				// Timeouts and HTTP errors from any upload step pass to the caller unchanged.
				default:
					callback(response);
					break;
				}
			});
		}
		else
		{
			PerformWallPost(message, link, null, callback);
		}
	}

	/// <summary>
	/// Sends app requests to UserIds one friend at a time. REQUEST_INDEX moves forward before
	/// each call. The overall result is 10 if at least one send succeeded, otherwise -11.
	/// </summary>
	public override void AppRequest(InviteData requestData, Action<BaseResponse> callback)
	{
		CALLBACK_REQUEST = callback;
		REQUEST_DATA = requestData;
		REQUEST_INDEX = 0;
		IS_ONE_SUCCESS_REQUEST = false;
		// This wrapper receives a result only when UserIds is empty on the first call. Every later
		// step reports through CALLBACK_REQUEST, which is the caller's callback itself and not
		// this wrapper.
		BaseResponse baseResponse = new BaseResponse();
		AppCicleRequest(delegate(BaseResponse innerResponse)
		{
			switch (innerResponse.Code)
			{
			case BaseResponse.CODE_SUCCESS:
				baseResponse.Code = BaseResponse.CODE_SUCCESS;
				break;
			default:
				baseResponse.Code = ((!IS_ONE_SUCCESS_REQUEST) ? (BaseResponse.CODE_HTTP_ERROR) : BaseResponse.CODE_SUCCESS);
				break;
			}
			callback(baseResponse);
		});
	}

	public void AppCicleRequest(Action<BaseResponse> callback)
	{
		// Reached with an empty list, or after an approved send once every id is used. For
		// example, with two ids, the second approval leaves REQUEST_INDEX at 2 and the chain ends
		// here with success.
		if (REQUEST_INDEX >= REQUEST_DATA.UserIds.Length)
		{
			callback(new BaseResponse
			{
				Code = BaseResponse.CODE_SUCCESS
			});
			return;
		}
		// Only the message is used, and the same text goes to every user.
		REQUEST_DATA.GetData(SocialNetworkType.VK, out string message, out _);
		Dictionary<string, string> request = new Dictionary<string, string>
		{
			{
				"access_token",
				_accessToken
			},
			{
				"type",
				"request"
			},
			{
				"text",
				message
			},
			{
				"user_id",
				REQUEST_DATA.UserIds[REQUEST_INDEX]
			},
			{
				"v",
				"5.37"
			}
		};
		// Advanced before the asynchronous call, so the step after approval continues with the
		// next user rather than repeating this one.
		REQUEST_INDEX++;
		// Passing false keeps the API base off the string, so the method name alone goes to
		// VkApi.Call.
		string url = PrepareRequest("apps.sendRequest", request, false);
		VkApi.VkApiInstance.Call(url, delegate(VkResponseRaw vkResponseRaw, object[] objects)
			{
				OnRequestCallback(vkResponseRaw, objects);
			}, null);
	}

	private void OnRequestCallback(VkResponseRaw vkResponseRaw, object[] objects)
	{
		JSON jSON = new JSON(vkResponseRaw.text);
		Error error = Error.Deserialize(vkResponseRaw.text);
		// Error 17 carries a redirect_uri for the user to confirm the request. The web view is
		// given blank.html as its end address, and the string it hands back is checked for
		// success=1.
		if (error.error_code == "17")
		{
			Debug.Log("Need to approve, open redirect:");
			CreateWebView(jSON.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate(string s)
			{
				Debug.Log("CALLBACK RESULT: " + s);
				if (s.Contains("success=1"))
				{
					Debug.Log("User approve with invite. Send!");
					// The original request is resent unchanged. Its answer is not inspected; the
					// chain moves to the next user only after that answer arrives.
					VkApi.VkApiInstance.Call(vkResponseRaw.request, delegate
					{
						IS_ONE_SUCCESS_REQUEST = true;
						AppCicleRequest(CALLBACK_REQUEST);
					}, null);
				}
				else
				{
					// Declining ends the whole chain. The result is success only if an earlier
					// user was approved.
					CALLBACK_REQUEST((!IS_ONE_SUCCESS_REQUEST) ? new BaseResponse
					{
						Code = BaseResponse.CODE_HTTP_ERROR
					} : new BaseResponse
					{
						Code = BaseResponse.CODE_SUCCESS
					});
				}
			});
		}
		else if (CALLBACK_REQUEST != null)
		{
			// Any answer without error 17, including a send that succeeded outright, ends the
			// chain here without moving to the next user.
			CALLBACK_REQUEST((!IS_ONE_SUCCESS_REQUEST) ? new BaseResponse
			{
				Code = BaseResponse.CODE_HTTP_ERROR
			} : new BaseResponse
			{
				Code = BaseResponse.CODE_SUCCESS
			});
		}
	}

	/// <summary>
	/// Opens a single OAuth authorize page in a web view for the whole invite, not one call per
	/// user. UserIds only gate the empty case and the Wins update.
	/// </summary>
	public override void Invite(InviteData invite, Action<BaseResponse> callback)
	{
		REQUEST_DATA = invite;
		REQUEST_INDEX = 0;
		// num is 0, so the check only asks whether UserIds is empty, and the later += leaves
		// REQUEST_INDEX at 0.
		int num = 0;
		if (REQUEST_INDEX + num >= REQUEST_DATA.UserIds.Length)
		{
			callback(new BaseResponse
			{
				Code = BaseResponse.CODE_SUCCESS
			});
			return;
		}
		// The link from the invite data is sent as request_key.
		REQUEST_DATA.GetData(SocialNetworkType.VK, out _, out string link);
		Dictionary<string, string> request = new Dictionary<string, string>
		{
			{
				"appId",
				_appId
			},
			{
				"redirect_uri",
				"https://oauth.vk.com/blank.html"
			},
			{
				"display",
				"page"
			},
			{
				"scope",
				"87047"
			},
			{
				"request_key",
				link
			},
			{
				"response_type",
				"token"
			},
			{
				"v",
				"5.37"
			},
			{
				"sig",
				_appKey + "_" + _userID
			}
		};
		REQUEST_INDEX += num;
		// Passes false because the method name here is already the full authorize URL.
		string url = PrepareRequest("https://oauth.vk.com/authorize", request, false);
		BaseResponse response = new BaseResponse();
		// requestIndexAtOpen captures REQUEST_INDEX so the callback can check that no other call
		// changed the index while the web view was open.
		int requestIndexAtOpen = REQUEST_INDEX;
		CreateWebView(url, string.Empty, SocialNetworkType.VK, delegate(string s)
		{
			// A Uri fragment starts with '#', so only a fragment beginning "#success" counts. For
			// example, "#success=1&..." gives index 1 and a success code; any other index,
			// including -1, is a failure.
			int isFailed = ((new Uri(s).Fragment.IndexOf("success") != 1) ? 1 : 0);
			response.Code = ((isFailed != 0) ? (BaseResponse.CODE_HTTP_ERROR) : BaseResponse.CODE_SUCCESS);
			// On failure, each invited id not yet in Wins gets 1. This path treats REQUEST_DATA as
			// a PushNotificationsInvite.
			if (isFailed != 0 && requestIndexAtOpen == REQUEST_INDEX)
			{
				foreach (string item in REQUEST_DATA.UserIds)
				{
					if (!(REQUEST_DATA as PushNotificationsInvite).Wins.ContainsKey(item))
					{
                        (REQUEST_DATA as PushNotificationsInvite).Wins[item] = 1;
					}
				}
			}
			// Setting the index to 10 makes the requestIndexAtOpen check fail for any later callback
			// from this same web view.
			REQUEST_INDEX = 10;
			callback.Invoke(response);
		});
	}

	/// <summary>
	/// Same error-17 approval flow as OnRequestCallback, reduced to a bool: a first answer without
	/// error 17 gives true, and a declined web view gives false.
	/// </summary>
	private void OnInviteCallback(VkResponseRaw vkResponseRaw, object[] objects, Action<bool> callback)
	{
		JSON jSON = new JSON(vkResponseRaw.text);
		Error error = Error.Deserialize(vkResponseRaw.text);
		if (error.error_code == "17")
		{
			CreateWebView(jSON.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate(string s)
			{
				Debug.Log("Step 1");
				if (s.Contains("success=1"))
				{
					Debug.Log("Step 2");
					VkApi.VkApiInstance.Call(vkResponseRaw.request, delegate(VkResponseRaw innerResponse, object[] innerObjects)
					{
						Debug.Log("Step 3: response: " + innerResponse.text);
						Error error2 = Error.Deserialize(innerResponse.text);
						Debug.Log("Inner error is null? " + error2);
						// After the resend, the result is false only when an Error object came
						// back with an empty error_code; any other outcome, including a non-empty
						// code, gives true.
						if (error2 != null && string.IsNullOrEmpty(error2.error_code))
						{
							Debug.Log("Step false");
							callback(false);
						}
						else
						{
							Debug.Log("Step true");
							callback(true);
						}
					}, null);
				}
				else
				{
					callback(false);
				}
			});
		}
		else
		{
			callback(true);
		}
	}

	/// <summary>
	/// Default options leave InApp unset, so friends.get is used; HelpRequestQuery then walks the
	/// returned list.
	/// </summary>
	public void StartRequestHelpQuery(Action<bool> onRequestWindowClosed)
	{
		GetFriends(default(GetFriendsOptions), delegate(FriendsListResponse friendsResponse)
			{
				HelpRequestQuery(friendsResponse.FriendsList, onRequestWindowClosed);
			});
	}

	/// <summary>
	/// Sends the help request to friends[0] only. An empty list ends the chain and reports
	/// requestOnce to onRequestWindowClosed.
	/// </summary>
	private void HelpRequestQuery(List<SocialProfile> friends, Action<bool> onRequestWindowClosed, bool requestOnce = false)
	{
		if (friends.Count <= 0)
		{
			onRequestWindowClosed(requestOnce);
			return;
		}
		Dictionary<string, string> request = new Dictionary<string, string>
		{
			{
				"access_token",
				_accessToken
			},
			{
				"text",
				"Привет, мне нужна твоя помощь в игре!"
			},
			{
				"type",
				"request"
			},
			{
				"user_id",
				friends[0].Uid
			},
			{
				"v",
				"5.37"
			}
		};
		string url = PrepareRequest("apps.sendRequest", request, false);
		VkApi.VkApiInstance.Call(url, delegate(VkResponseRaw raw, object[] objects)
		{
			OnHelpRequestCallback(raw, objects, friends, requestOnce, onRequestWindowClosed);
		}, null);
	}

	private void OnHelpRequestCallback(VkResponseRaw vkResponseRaw, object[] objects, List<SocialProfile> friends, bool requestOnce, Action<bool> onRequestWindowClosed)
	{
		JSON jSON = new JSON(vkResponseRaw.text);
		Error error = Error.Deserialize(vkResponseRaw.text);
		// Only an error-17 approval moves on. The resend is fire-and-forget, friends[0] is removed
		// from the caller's list, and the next friend is tried with requestOnce true. For example,
		// with [A, B], approving A leaves [B]; if B answers without error 17,
		// onRequestWindowClosed(true) runs.
		if (error.error_code == "17")
		{
			CreateWebView(jSON.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate(string s)
			{
				if (s.Contains("success=1"))
				{
					VkApi.VkApiInstance.Call(vkResponseRaw.request, null, null);
					friends.RemoveAt(0);
					HelpRequestQuery(friends, onRequestWindowClosed, true);
				}
				else
				{
					onRequestWindowClosed(requestOnce);
				}
			});
		}
		else
		{
			// Any answer other than error 17, including a direct success, closes with the current
			// requestOnce.
			onRequestWindowClosed(requestOnce);
		}
	}

	/// <summary>
	/// Fetches up to 1000 ids in random order, and OnGetFriendsArrayFinished then asks for profiles
	/// of at most 400 of them. InApp switches the call to friends.getAppUsers.
	/// </summary>
	public override void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("user_id", _userID);
		dictionary.Add("order", "random");
		dictionary.Add("count", "1000");
		dictionary.Add("v", "5.37");
		dictionary.Add("access_token", _accessToken);
		string url = PrepareRequest(options != null && options.InApp ? "friends.getAppUsers" : "friends.get", dictionary);
		PerformGetFriends(url, callback);
	}

	/// <summary>
	/// Asks for the current user by _userID, using uids and no API version.
	/// OnGetUserProfileFinished keeps only the first profile returned.
	/// </summary>
	public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("access_token", _accessToken);
		dictionary.Add("uids", _userID);
		dictionary.Add("fields", "photo_medium,sex,bdate,city,country");
		string url = PrepareRequest("users.get", dictionary);
		StartWebRequest(new HttpRequest
		{
			Url = url
		}, delegate(HttpResponse httpResponse)
		{
			OnGetUserProfileFinished(httpResponse, callback);
		});
	}

	/// <summary>
	/// If there is no saved login or the saved token is empty, the
	/// callback gets a default BaseResponse and no request is made. The token actually checked is
	/// the saved one, not the token argument.
	/// </summary>
	public override void CheckToken(string token, string id, Action<BaseResponse> callback)
	{
		BaseAuthData savedLoginResponse = LoadAuthData();
		if (savedLoginResponse == null || string.IsNullOrEmpty(savedLoginResponse.access_token))
		{
			if (callback != null)
			{
				callback(new BaseResponse());
			}
			return;
		}
		// The query is for the id argument, sent with the saved token. OnCheckTokenFinished
		// succeeds only if the first returned profile's uid matches id.
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("user_ids", id);
		dictionary.Add("fields", "uid");
		dictionary.Add("access_token", savedLoginResponse.access_token);
		string url = PrepareRequest("users.get", dictionary);
		StartWebRequest(new HttpRequest
		{
			Url = url
		}, delegate(HttpResponse httpResponse)
		{
			OnCheckTokenFinished(httpResponse, id, callback);
		});
	}

	private void OnGetUserProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
	{
		ProfileResponse profileResponse = new ProfileResponse();
		switch (httpResponse.Type)
		{
		case HttpResponseType.Success:
		{
			profileResponse.Code = BaseResponse.CODE_SUCCESS;
			VKPesonResponce vKPesonResponce = new VKPesonResponce();
			vKPesonResponce.ReadFromJson(new JSON(httpResponse.www.text));
			// Only the first profile is kept, and the whole JSON text is returned in Text.
			profileResponse.Profile = vKPesonResponce.response[0];
			profileResponse.Text = httpResponse.www.text;
			break;
		}
		case HttpResponseType.Timeout:
			profileResponse.Code = BaseResponse.CODE_TIMEOUT;
			break;
		case HttpResponseType.Error:
			profileResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			profileResponse.Text = httpResponse.www.error;
			break;
		}
		Debug.Log(httpResponse.www.text);
		callback(profileResponse);
	}

	private void GetTokenCallback(string webViewString, Action<LoginResponse> callback)
	{
		LoginResponse loginResponse = new LoginResponse();
		// Empty or null input, which AccessDenied and the resume timeout send, is treated as a
		// cancel.
		if (string.IsNullOrEmpty(webViewString))
		{
			loginResponse.Code = LoginResponse.CODE_CANCEL;
			loginResponse.Text = "Cancel";
			callback(loginResponse);
			return;
		}
		char[] separator = new char[3]
		{
			'#',
			'&',
			'?'
		};
		char[] keyValueSeparator = new char[1]
		{
			'='
		};
		// Splits on '#', '&' and '?', so both an OAuth redirect and the SDK's
		// "access_token=<token>" string work. For example, "access_token=abc" gives one part,
		// which splits into ["access_token", "abc"]. A value that contains '=' splits into more
		// than two pieces and is skipped.
		string[] parts = webViewString.Split(separator);
		foreach (string text in parts)
		{
			string[] keyValue = text.Split(keyValueSeparator);
			if (keyValue.Length == 2 && keyValue[0] == "access_token")
			{
				// The token and IsLogined are set before the profile request because
				// GetUserProfile reads _accessToken.
				_accessToken = keyValue[1];
				IsLogined = true;
				GetUserProfile(new GetProfileOptions(), delegate(ProfileResponse profileResponse)
				{
					OnGetUserProfileTokenFinished(profileResponse, callback);
				});
				return;
			}
		}
		// With no access_token part, the caller gets a LoginResponse with no code set here.
		callback(loginResponse);
	}

	private void OnGetUserProfileTokenFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
	{
		LoginResponse loginResponse = new LoginResponse();
		// Only a successful profile fetch saves the login and sets _userID and _userProfile. Error
		// and timeout copy the code, and any other code leaves a default response.
		switch (profileResponse.Code)
		{
		case BaseResponse.CODE_SUCCESS:
		{
			BaseAuthData baseAuthData = new BaseAuthData();
			baseAuthData.access_token = _accessToken;
			baseAuthData.user_id = profileResponse.Profile.Uid;
			_userID = profileResponse.Profile.Uid;
			SaveLoginData(baseAuthData);
			loginResponse.Code = profileResponse.Code;
			loginResponse.AccessToken = _accessToken;
			loginResponse.UserId = _userID;
			loginResponse.Type = SocialNetworkType.VK;
			loginResponse.Text = profileResponse.Text;
			_userProfile = profileResponse.Profile;
			break;
		}
		case BaseResponse.CODE_HTTP_ERROR:
			loginResponse.Code = profileResponse.Code;
			break;
		case BaseResponse.CODE_TIMEOUT:
			loginResponse.Code = profileResponse.Code;
			loginResponse.Text = "Timeout";
			break;
		}
		callback(loginResponse);
	}

	private void OnCheckTokenFinished(HttpResponse httpResponse, string id, Action<BaseResponse> callback)
	{
		BaseResponse baseResponse = new BaseResponse();
		// Starts at 0, so a null response or an id mismatch reports neither success nor a network
		// error.
		baseResponse.Code = 0;
		if (httpResponse != null)
		{
			switch (httpResponse.Type)
			{
			case HttpResponseType.Success:
			{
				VKPesonResponce vKPesonResponce = new VKPesonResponce();
				vKPesonResponce.ReadFromJson(new JSON(httpResponse.www.text));
				// For example, id "123" and a returned uid 123 give "123" == "123" and a success
				// code; a mismatch keeps the code at 0.
				if (vKPesonResponce.response[0].uid.ToString() == id)
				{
					baseResponse.Code = BaseResponse.CODE_SUCCESS;
					baseResponse.Text = httpResponse.www.text;
					_userProfile = vKPesonResponce.response[0];
				}
				break;
			}
			case HttpResponseType.Timeout:
				baseResponse.Code = BaseResponse.CODE_TIMEOUT;
				baseResponse.Text = "Timeout";
				break;
			case HttpResponseType.Error:
				baseResponse.Code = BaseResponse.CODE_HTTP_ERROR;
				baseResponse.Text = httpResponse.www.text;
				break;
			}
		}
		if (callback != null)
		{
			callback(baseResponse);
		}
	}

	private void DefaultLogin(Action<LoginResponse> callback)
	{
		// The SDK's answer arrives through one of the event handlers and is parsed by
		// GetTokenCallback.
		LoginWithSDK(delegate(string result)
		{
			GetTokenCallback(result, callback);
		});
	}

	private void PerformGetFriends(string url, Action<FriendsListResponse> callback)
	{
		StartWebRequest(new HttpRequest
		{
			Url = url
		}, delegate(HttpResponse httpResponse)
		{
			OnGetFriendsArrayFinished(httpResponse, callback);
		});
	}

	private void OnGetFriendsArrayFinished(HttpResponse httpResponse, Action<FriendsListResponse> callback)
	{
		FriendsListResponse friendsListResponse = new FriendsListResponse();
		// Only Success goes on to a second users.get request. Any type other than the three
		// handled returns without calling callback.
		switch (httpResponse.Type)
		{
		case HttpResponseType.Timeout:
			friendsListResponse.Code = BaseResponse.CODE_TIMEOUT;
			friendsListResponse.Text = "Timeout";
			callback(friendsListResponse);
			return;
		case HttpResponseType.Error:
			friendsListResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			friendsListResponse.Text = httpResponse.www.text;
			callback(friendsListResponse);
			return;
		case HttpResponseType.Success:
			break;
		default:
			return;
		}

		JSON jSON = new JSON(httpResponse.www.text);
		VKIdsResponce vKIdsResponce = new VKIdsResponce();
		vKIdsResponce.ReadFormJson(jSON);
		// An empty id list ends with success, "no friends" and an empty list, and no profile
		// request is made.
		if (vKIdsResponce.response.Length == 0)
		{
			friendsListResponse.Code = BaseResponse.CODE_SUCCESS;
			friendsListResponse.Text = "no friends";
			VKPesonResponce body = new VKPesonResponce();
			body.ReadFromJson(jSON);
			List<SocialProfile> friendsList = new List<SocialProfile>();
			friendsListResponse.FriendsList = friendsList;
			callback(friendsListResponse);
			return;
		}

		string ids = string.Empty;
		// Caps the profile query at 400 ids. For example, ids 5 and 7 build "5,7,", and the trim
		// leaves "5,7".
		int maxIds = Mathf.Min(vKIdsResponce.response.Length, 400);
		for (int i = 0; i < maxIds; i++)
		{
			ids = ids + vKIdsResponce.response[i] + ",";
		}
		string idsParam = ids.Trim(',');
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("fields", PROFILE_FORMAT);
		// This request uses API version 5.29, while the other versioned requests here use 5.37.
		dictionary.Add("v", "5.29");
		dictionary.Add("access_token", _accessToken);
		dictionary.Add("user_ids", idsParam);
		Dictionary<string, string> args = dictionary;
		HttpRequest httpRequest = new HttpRequest();
		httpRequest.Url = PrepareRequest("users.get", args);
		StartWebRequest(httpRequest, delegate(HttpResponse httpResponseProfiles)
		{
			OnGetFriendsProfilesFinished(httpResponseProfiles, callback);
		});
	}

	private void OnGetFriendsProfilesFinished(HttpResponse httpResponse, Action<FriendsListResponse> callback)
	{
		FriendsListResponse friendsListResponse = new FriendsListResponse();
		switch (httpResponse.Type)
		{
		case HttpResponseType.Success:
		{
			friendsListResponse.Code = BaseResponse.CODE_SUCCESS;
			friendsListResponse.Text = httpResponse.www.text;
			VKPesonResponce vKPesonResponce = new VKPesonResponce();
			vKPesonResponce.ReadFromJson(new JSON(httpResponse.www.text));
			List<SocialProfile> list = new List<SocialProfile>();
			// Every returned profile is copied in response order.
			for (int i = 0; i < vKPesonResponce.response.Length; i++)
			{
				list.Add(vKPesonResponce.response[i]);
			}
			friendsListResponse.FriendsList = list;
			break;
		}
		case HttpResponseType.Error:
			friendsListResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			friendsListResponse.Text = httpResponse.www.text;
			break;
		case HttpResponseType.Timeout:
			friendsListResponse.Code = BaseResponse.CODE_TIMEOUT;
			friendsListResponse.Text = "Timeout";
			break;
		}
		callback(friendsListResponse);
	}

	private void PerformWallPost(string message, string linkUrl, string pictureID, Action<BaseResponse> callback)
	{
		// Escaped here because PrepareRequest joins values without escaping.
		string escapedMessage = WWW.EscapeURL(message);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("access_token", _accessToken);
		dictionary.Add("message", escapedMessage);
		// Attachments are comma-joined with the picture first. For example, picture "p1" and link
		// "l" give "p1,l,", trimmed to "p1,l". With neither, no attachments parameter is sent.
		string attachments = string.Empty;
		if (!string.IsNullOrEmpty(pictureID))
		{
			attachments = attachments + pictureID + ",";
		}
		if (!string.IsNullOrEmpty(linkUrl))
		{
			attachments = attachments + linkUrl + ",";
		}
		if (!string.IsNullOrEmpty(attachments))
		{
			dictionary.Add("attachments", attachments.Trim(','));
		}
		string url = PrepareRequest("wall.post", dictionary);
		StartWebRequest(new HttpRequest
		{
			Url = url
		}, delegate(HttpResponse httpResponse)
		{
			OnPerformWallPostFinished(httpResponse, callback);
		});
	}

	/// <summary>
	/// Sent without an access token; the raw HttpResponse goes to the caller for parsing.
	/// </summary>
	public void PerformIsMember(string groupId, Action<HttpResponse> callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("user_id", _userID);
		dictionary.Add("group_id", groupId);
		dictionary.Add("extended", "0");
		Dictionary<string, string> args = dictionary;
		HttpRequest httpRequest = new HttpRequest();
		string url = PrepareRequest("groups.isMember", args);
		httpRequest.Url = url;
		StartWebRequest(httpRequest, callback);
	}

	/// <summary>
	/// The raw HttpResponse is handed to the caller, which must read VK's answer itself.
	/// </summary>
	public void PerformJoinGroup(string groupId, Action<HttpResponse> callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("group_id", groupId);
		dictionary.Add("access_token", _accessToken);
		Dictionary<string, string> args = dictionary;
		HttpRequest httpRequest = new HttpRequest();
		string url = PrepareRequest("groups.join", args);
		httpRequest.Url = url;
		Debug.Log("rquest: groups.join " + groupId);
		StartWebRequest(httpRequest, callback);
	}

	private void OnPerformWallPostFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
	{
		callback(GetBaseResponeFromHttp(httpResponse));
	}

	/// <summary>
	/// First of four steps: get the wall upload server, push the image through a proxy that fetches
	/// src and posts it to dst, save the uploaded photo, then return its id.
	/// </summary>
	private void UploadPhoto(string pictureUrl, Action<BaseResponse> callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("access_token", _accessToken);
		string url = PrepareRequest("photos.getWallUploadServer", dictionary);
		StartWebRequest(new HttpRequest
		{
			Url = url
		}, delegate(HttpResponse httpResponseUploadServer)
		{
			OnGetUploadServerFinished(httpResponseUploadServer, pictureUrl, callback);
		});
	}

	private void OnGetUploadServerFinished(HttpResponse httpResponse, string pictureUrl, Action<BaseResponse> callback)
	{
		BaseResponse baseResponse = new BaseResponse();
		switch (httpResponse.Type)
		{
		case HttpResponseType.Success:
		{
			VKUploadServerRoot vKUploadServerRoot = new VKUploadServerRoot();
			vKUploadServerRoot.ReadFromJson(new JSON(httpResponse.www.text));
			// The upload URL is escaped because it sits inside this URL's query as dst; pictureUrl
			// is appended as given.
			StringBuilder stringBuilder = new StringBuilder("http://imageproxy.example/PostImage.ashx?src=");
			stringBuilder.Append(pictureUrl);
			stringBuilder.Append("&dst=");
			stringBuilder.Append(WWW.EscapeURL(vKUploadServerRoot.response.upload_url));
			StartWebRequest(new HttpRequest
			{
				Url = stringBuilder.ToString()
			}, delegate(HttpResponse httpResponseCut)
			{
				UploadToServer(httpResponseCut, callback);
			});
			// On success the callback is called later by UploadToServer, not here.
			break;
		}
		case HttpResponseType.Error:
			baseResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			baseResponse.Text = httpResponse.www.error;
			callback(baseResponse);
			break;
		case HttpResponseType.Timeout:
			baseResponse.Code = BaseResponse.CODE_TIMEOUT;
			callback(baseResponse);
			break;
		// Other response types return a default BaseResponse.
		default:
			callback(baseResponse);
			break;
		}
	}

	private void UploadToServer(HttpResponse httpResponse, Action<BaseResponse> callback)
	{
		BaseResponse baseResponse = new BaseResponse();
		switch (httpResponse.Type)
		{
		case HttpResponseType.Timeout:
			baseResponse.Code = BaseResponse.CODE_TIMEOUT;
			baseResponse.Text = "Timeout";
			break;
		case HttpResponseType.Success:
		{
			UploadResult uploadResult = new UploadResult();
			uploadResult.ReadFromJson(new JSON(httpResponse.www.text));
			Debug.Log(httpResponse.www.text);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("server", uploadResult.server.ToString());
			dictionary.Add("photo", uploadResult.photo);
			dictionary.Add("hash", uploadResult.hash);
			dictionary.Add("access_token", _accessToken);
			string text = PrepareRequest("photos.saveWallPhoto", dictionary);
			// photo is inserted raw, so the whole URL is escaped. Uri.EscapeUriString leaves
			// reserved characters such as '&', '=' and '?' alone, so the query structure survives.
			text = Uri.EscapeUriString(text);
			HttpRequest httpRequest = new HttpRequest();
			httpRequest.Url = text;
			Debug.Log("rquest: photos.saveWallPhoto");
			StartWebRequest(httpRequest, delegate(HttpResponse httpResponseUpload)
			{
				OnUploadFinished(httpResponseUpload, callback);
			});
			// Returns here so the callback fires once, from OnUploadFinished.
			return;
		}
		case HttpResponseType.Error:
			baseResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			baseResponse.Text = httpResponse.www.error;
			break;
		}
		callback(baseResponse);
	}

	private void OnUploadFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
	{
		Debug.Log("response: " + httpResponse.www.text);
		BaseResponse baseResponse = new BaseResponse();
		Debug.LogError(httpResponse.www.text);
		switch (httpResponse.Type)
		{
		case HttpResponseType.Timeout:
			baseResponse.Code = BaseResponse.CODE_TIMEOUT;
			baseResponse.Text = "Timeout";
			break;
		case HttpResponseType.Success:
			// Any "error" in a successful answer, in any letter case, gives code 0 with the raw
			// text, which PostWall treats as a post without a picture.
			if (!httpResponse.www.text.ToLower().Contains("error"))
			{
				baseResponse.Code = BaseResponse.CODE_SUCCESS;
				VKPhotoRoot vKPhotoRoot = new VKPhotoRoot();
				vKPhotoRoot.ReadFromJson(new JSON(httpResponse.www.text));
				Debug.Log(httpResponse.www.text);
				// Text carries the first saved photo's id, which PerformWallPost uses as the
				// picture attachment.
				baseResponse.Text = vKPhotoRoot.response[0].id;
			}
			else
			{
				baseResponse.Code = 0;
				baseResponse.Text = httpResponse.www.text;
			}
			break;
		case HttpResponseType.Error:
			baseResponse.Code = BaseResponse.CODE_HTTP_ERROR;
			baseResponse.Text = httpResponse.www.error;
			break;
		}
		callback(baseResponse);
	}

	private string PrepareRequest(string methodName, Dictionary<string, string> args = null, bool isAddVkApi = true)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (isAddVkApi)
		{
			stringBuilder.Append("https://api.vk.com/method/");
		}
		stringBuilder.AppendFormat("{0}?", methodName);
		if (args != null)
		{
			foreach (KeyValuePair<string, string> arg in args)
			{
				stringBuilder.AppendFormat("{0}={1}&", arg.Key, arg.Value);
			}
		}
		return stringBuilder.ToString().Trim('&');
	}

	/// <summary>
	/// Saving VK login data also blanks the "FB" entry, so only one network's saved login is active
	/// at a time.
	/// </summary>
	private void SaveLoginData(BaseAuthData data)
	{
		string serialized = data.GetJson().serialized;
		PlayerPrefs.SetString("VK", Encrypt(serialized));
		PlayerPrefs.SetString("FB", string.Empty);
	}

	/// <summary>
	/// Removes only the VK entry; the FB entry that SaveLoginData blanks is left alone.
	/// </summary>
	public override void ClearLoginData()
	{
		if (PlayerPrefs.HasKey("VK"))
		{
			PlayerPrefs.DeleteKey("VK");
		}
	}

	private BaseAuthData LoadAuthData()
	{
		if (!PlayerPrefs.HasKey("VK"))
		{
			return null;
		}
		// Decrypt reverses the Encrypt used in SaveLoginData, and an empty result is treated as no
		// saved login.
		string text = Decrypt(PlayerPrefs.GetString("VK"));
		if (!string.IsNullOrEmpty(text))
		{
			JSON jSON = new JSON(text);
			BaseAuthData baseAuthData = new BaseAuthData();
			baseAuthData.ReadFromJson(jSON);
			return baseAuthData;
		}
		return null;
	}

	/// <summary>
	/// Started on resume during an SDK login. If no SDK event has arrived after 2 seconds, the
	/// login is reported as cancelled with null, and the callback is dropped so a late LoggedIn
	/// cannot call it.
	/// </summary>
	private IEnumerator WaitCallback()
	{
		_isWaitTimeOutStarted = true;
        yield return new WaitForSeconds(2f);
		if (_isLoginWithSDKStarted)
		{
			if (_sdkLoginCallback != null)
			{
				_sdkLoginCallback(null);
				_sdkLoginCallback = null;
			}
			// _isLoginWithSDKStarted stays true, so a later resume can start another wait.
			_isWaitTimeOutStarted = false;
		}
	}

	/// <summary>
	/// The callback is stored before Login, so an event raised during that call still finds it.
	/// </summary>
	private void LoginWithSDK(Action<string> callback)
	{
		_isLoginWithSDKStarted = true;
		_sdkLoginCallback = callback;
		VkApi.VkApiInstance.Login();
	}

	private void LogoutWithSDK(Action callback)
	{
		_sdkLogoutCallback = callback;
		VkApi.VkApiInstance.Logout();
	}

	private void VkApiInstance_LoggedOut()
	{
		if (_sdkLogoutCallback != null)
		{
			_sdkLogoutCallback();
		}
		_isLoginWithSDKStarted = false;
		_isWaitTimeOutStarted = false;
	}

	private void VkApiInstance_LoggedIn()
	{
		if (_sdkLoginCallback != null)
		{
			// Hands GetTokenCallback a string in the same key=value form an OAuth redirect uses.
			// _sdkLoginCallback is not cleared here.
			_sdkLoginCallback(string.Format("access_token={0}", VkApi.currentToken.access_token));
		}
		_isLoginWithSDKStarted = false;
		_isWaitTimeOutStarted = false;
	}

	private void VkApiInstance_AccessDenied(object sender, ErrorInfo e)
	{
		if (_sdkLoginCallback != null)
		{
			// GetTokenCallback reads null as a cancel.
			_sdkLoginCallback(null);
		}
		_isLoginWithSDKStarted = false;
		_isWaitTimeOutStarted = false;
		Debug.Log(_isLoginWithSDKStarted);
	}

	private void OnApplicationPause(bool paused)
	{
		// On resume while a login is pending, the timeout is started on _asyncProcessor.
		if (!paused && _isLoginWithSDKStarted && !_isWaitTimeOutStarted)
		{
			Debug.Log("Wait timeout started");
			_asyncProcessor.StartCoroutine(WaitCallback());
		}
	}
}
