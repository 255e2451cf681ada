using System;

/// <summary>
/// Adapter for the OK network on mobile. Only what the shared controller needs is here: login has
/// no client behind it and answers at once with code 0, so a login through OK fails instead of
/// waiting forever.
/// </summary>
public class OKMobileAdapter : BaseSocialAdapter
{
	public OKMobileAdapter(AsyncProcessor asyncProcessor) : base(asyncProcessor)
	{
	}

	public override LoginResponse GetAuthData()
	{
		LoginResponse authData = base.GetAuthData();
		authData.Type = SocialNetworkType.OK;
		return authData;
	}

	public override void Login(Action<LoginResponse> callback)
	{
		callback(new LoginResponse
		{
			Code = BaseResponse.UNKNOWN_ERROR,
			Text = "OK login is not available",
			Type = SocialNetworkType.OK
		});
	}

	public override void LoginForce(Action<LoginResponse> callback)
	{
		Login(callback);
	}
}
