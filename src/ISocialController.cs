/*
 * Handles the social network side of the game: logging in and out, syncing with a server, wall
 * posts, invites and post messages, friend lists, and friends' best scores per season and level.
 * Results of posting, inviting, syncing, logging in and out, messages and best scores arrive
 * through the matching events. Login, Logout and PostWall also take callbacks.
 */
using System;
using System.Collections.Generic;

public interface ISocialController
{
    event Action<bool, PostWallData> OnPostFinished;
    event Action<bool, InviteData> OnInviteFinished;
    event Action<bool> OnServerSyncFinished;
    event Action<LoginResponse> OnLoginFinished;
    event Action OnLogoutFinished;
    event Action<InviteData, PostMessageType, bool> OnSendMessageFinished;
    event Action<InviteData, PostMessageType, bool, bool> OnMessageAccepted;
    event Action<FriendsBestScore> OnGetFriendsBestScore;
    Dictionary<PostMessageType, List<string>> Requests { get; }
    Dictionary<PostMessageType, List<string>> Responses { get; }
    List<string> AlreadyRequestedLives { get; }
    /// <summary>
    /// SocialController.Login takes the callback without a default. It is defaulted here so that
    /// callers can pass only the network type.
    /// </summary>
    void Login(SocialNetworkType type, Action<LoginResponse> callback = null, bool sync = false);
    /// <summary>
    /// These tell whether the app friends and the invitable friends have been received;
    /// GetAppFriends and GetInvitableFriends return those lists.
    /// </summary>
    bool IsAppFriendsReceived();
    bool IsInvFriendsReceived();
    void StartSync();
    /// <summary>
    /// The auth window call reason defaults to unknown when the caller gives none, and
    /// PostWallNoCallback uses the same default.
    /// </summary>
    void PostWall(PostWallData post, Action<BaseResponse> callback, Windows.AuthWindowCallReason reason = Windows.AuthWindowCallReason.unknown);
    void PostWallNoCallback(PostWallData data, Windows.AuthWindowCallReason reason = Windows.AuthWindowCallReason.unknown);
    void Invite(InviteData invite);
    void AcceptPost(InviteData data, PostMessageType type, bool isRequest);
    int GetTotalMessagesCount();
    void SendPostMessage(InviteData data, PostMessageType type);
    /// <summary>
    /// GetFriendsBestScore reports its result through OnGetFriendsBestScore, while
    /// GetFriendsBestScoreCache returns a FriendsBestScore for the season and level directly.
    /// </summary>
    void GetFriendsBestScore(int seasonIndex, int levelIndex);
    FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex);
    bool WasLoginedBefore();
    bool NeverLoginedBefore();
    List<SocialProfile> GetAppFriends();
    List<SocialProfile> GetInvitableFriends();
    bool IsLogined();
    SocialNetworkType GetCurrentType();
    SocialProfile GetCurrentSocialProfile();
    SocialProfile GetCurrentCashedSocialProfile();
    void Logout(Action callback = null);
    bool IsSyncStarted();
    SocialProfile GetFriendSocialProfile(string uid);
    SocialProfile GetAppFriendSocialProfileFromCache(string uid);
}
