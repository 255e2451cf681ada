/*
 * Fronts one social network adapter for the rest of the game. AddAdapter publishes a request event
 * for the chosen network, and that event's callback, SocialCreateCallback, stores the new adapter
 * in the shared field. AddAdapter then initialises the adapter with the view's app data for that
 * network. Public calls check that field first and, if it is null, answer with a failure response
 * or an empty value. Logout disposes the adapter and clears the field.
 */
using System;
using Zenject;
using Debug = UnityEngine.Debug;

public class IntegrationController : IIntegrationController
{
	private readonly IntegrationView _view;

	private BaseSocialAdapter adapter;
	/// <summary>
	/// Shared failure reply (Code 0) for calls made before any adapter exists. It is created in
	/// Initialize, so those calls need Initialize to have run first.
	/// </summary>
	private BaseResponse defaultNoLoginedResponse;

	public IntegrationController(IntegrationView view)
	{
		_view = view;
	}

	public void Initialize()
	{
		EventSubscriptions.Add<EventHandlers.IntegrationEventHandlers.GetVkAdapter>();
		EventSubscriptions.Add<EventHandlers.IntegrationEventHandlers.GetFbAdapter>();
		EventSubscriptions.Add<EventHandlers.IntegrationEventHandlers.GetOkAdapter>();

		defaultNoLoginedResponse = new BaseResponse
		{
			Code = 0,
			Text = "cannot do this because user are not logged in"
		};
	}

	public VKMobileAdapter GetVkModileAdapter()
	{
		// Only asks for a VK adapter when none is held. If another network's adapter is held, the
		// cast below yields null.
		if (!CheckAdapter())
		{
			AddAdapter(SocialNetworkType.VK);
		}

		return adapter as VKMobileAdapter;
	}
	public void Login(LoginOptions options, Action<LoginResponse> callback)
	{
		// Always goes through AddAdapter, so asking for a different network requests a replacement
		// when that network has an entry in the view's Apps.
		AddAdapter(options.SocialNetwork);

		if (!CheckAdapter())
		{
			var response = new LoginResponse
			{
				Code = 0,
				Text = "Unknown Social Network"
			};
			callback(response);
			return;
		}

        adapter.Login(callback);
    }

	public void LoginForce(LoginOptions options, Action<LoginResponse> callback)
	{
		AddAdapter(options.SocialNetwork);

		if (!CheckAdapter())
		{
			var response = new LoginResponse
			{
				Code = 0,
				Text = "Unknown Social Network"
			};
			callback(response);
			return;
		}
		adapter.Login(callback);
	}

	private void AddAdapter(SocialNetworkType type)
	{
		// Only the first Apps entry whose Type matches is used. With no match, nothing is
		// requested and adapter keeps its previous value.
		foreach (var app in _view.Apps)
		{
			if (type == app.Type)
			{
				switch (type)
				{
					case SocialNetworkType.FB:
						if (adapter == null || !(adapter is FacebookMobileAdapter))
							EventPublisher.Publish(new Events.IntegrationEvents.FbRequested(SocialCreateCallback));
						break;

					case SocialNetworkType.VK:
						if (adapter == null || !(adapter is VKMobileAdapter))
							EventPublisher.Publish(new Events.IntegrationEvents.VkRequested(SocialCreateCallback));
						break;
					case SocialNetworkType.OK:
						if (adapter == null || !(adapter is OKMobileAdapter))
							EventPublisher.Publish(new Events.IntegrationEvents.OkRequested(SocialCreateCallback));
						break;
				}
				// Init runs on the field right after publishing, so the request's handler must
				// deliver the adapter through SocialCreateCallback before Publish returns. Init
				// also runs when an adapter of the right type was already held.
				adapter.Init(app, 15f);
				break;
			}
		}
	}

	void SocialCreateCallback(BaseSocialAdapter socialAdapter)
	{
		adapter = socialAdapter;
	}

	public void Logout(Action<BaseResponse> callback, SocialNetworkType type)
	{
		if (!CheckAdapter())
		{
			AddAdapter(type);
		}

		if (CheckAdapter())
		{
			// Once the network reports the logout, saved login data is cleared and the adapter is
			// disposed and dropped before the caller gets the result. If no adapter could be
			// created, callback is never called.
			adapter.Logout(result =>
			{
				adapter.ClearLoginData();
				adapter.Dispose();
				adapter = null;
				callback(result);

			});
		}
	}

	public bool IsLogined()
	{
		if (!CheckAdapter())
		{
			return false;
		}

		return adapter.IsLogined;
	}

	public void WallPost(PostWallData post, Action<BaseResponse> callback)
	{
		if (!CheckAdapter())
		{
			callback(defaultNoLoginedResponse);
			return;
		}

		adapter.PostWall(post, callback);
	}

	public void InviteFriends(InviteData invite, Action<BaseResponse> callback)
	{
		if (!CheckAdapter())
		{
			callback(defaultNoLoginedResponse);
			return;
		}

		adapter.Invite(invite, callback);
	}

	public void SendAppRequest(InviteData data, Action<BaseResponse> callback)
	{

		Debug.Log("integration SendAppRequest");
		if (!CheckAdapter())
		{
			callback(defaultNoLoginedResponse);
			return;
		}

		adapter.AppRequest(data, callback);
	}

	public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
	{
		if (!CheckAdapter())
		{
			var response = new ProfileResponse
			{
				Code = defaultNoLoginedResponse.Code,
				Text = defaultNoLoginedResponse.Text
			};
			callback(response);
			return;
		}
		adapter.GetUserProfile(options, callback);
	}

	public void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
	{
		if (!CheckAdapter())
		{
			var response = new FriendsListResponse
			{
				Code = defaultNoLoginedResponse.Code,
				Text = defaultNoLoginedResponse.Text
			};
			callback(response);
			return;
		}
		adapter.GetFriends(options, callback);
	}

	public void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
	{
		if (!CheckAdapter())
		{
			callback(defaultNoLoginedResponse);
			return;
		}

		adapter.CheckToken(accessToken, userId, callback);
	}


	public LoginResponse GetAuthData()
	{	
		if (!CheckAdapter())
		{			
			return new LoginResponse();
		}
		return adapter.GetAuthData();
	}

	private bool CheckAdapter()
	{
		if (adapter == null)
		{
			return false;
		}

		return true;
	}

	public SocialProfile GetUserProfile()
	{
		if (!CheckAdapter())
		{
			return null;
		}

		return adapter.GetUserProfile();
	}

	public void ClearLoginData()
	{
		if (adapter != null)
		{
			adapter.ClearLoginData();
		}
	}

}
