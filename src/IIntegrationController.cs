using System;
using Zenject;

/// <summary>
/// Extends IInitializable because IntegrationController does not list it itself, and its
/// Initialize has to run.
/// </summary>
public interface IIntegrationController : IInitializable
{
    VKMobileAdapter GetVkModileAdapter();
    void Login(LoginOptions options, Action<LoginResponse> callback);
    void Logout(Action<BaseResponse> callback, SocialNetworkType type);
    bool IsLogined();
    void WallPost(PostWallData post, Action<BaseResponse> callback);
    void InviteFriends(InviteData invite, Action<BaseResponse> callback);
    void SendAppRequest(InviteData data, Action<BaseResponse> callback);
    void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback);
    void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback);
    LoginResponse GetAuthData();
    SocialProfile GetUserProfile();
}
