/*
 * Sends authentication, sync, post, accept and best-friends requests through a ServerConnector and
 * turns the raw string replies into ServerDataModel responses that it passes to callbacks. The
 * shared _session value is set by authentication replies and stamped onto each later message, and
 * zero means not authorized. Sync, PostMessage and AcceptPost authenticate first when no session
 * exists. If the server replies with a session error, they reauthenticate once and resend with
 * retry turned off, so a repeated failure gives null instead of a loop. GetBestFriends never
 * reauthenticates, and every public callback gets null on a transport failure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ServerController
{
    /// <summary>
    /// Outcome of inspecting a reply: Simple means parse it as a normal response, Reconnect means
    /// the server rejected the session and one reauthentication may help, and Exit means give up
    /// with null.
    /// </summary>
    public enum SessionCheckResult
    {
        Simple,
        Reconnect,
        Exit
    }

    private readonly ServerView _view;
    private readonly ServerConnector _serverConnector;
    /// <summary>
    /// Session id from the last authentication. It is 0 at start and after ResetSession, and while
    /// it is 0 IsAuthorized returns false.
    /// </summary>
    private long _session;
    /// <summary>
    /// Error id in a failed reply that CheckResponseSession maps to Reconnect; any other error id
    /// maps to Exit.
    /// </summary>
    private const int SESSION_ERROR_CODE = 2;

    private Action<ServerDataModel.AuthResponse> _authCallback;
    /// <summary>
    /// Shared by GetBestFriendsImpl and OnBestFreindsFinished because the reply handler is a
    /// method, not a closure. A second GetBestFriends call before the first reply arrives replaces
    /// this field, so both replies go to the newer callback.
    /// </summary>
    private Action<ServerDataModel.BestScoreResponse> _bestScoreCallback;

    public ServerController(ServerView view, ServerConnector serverConnector)
    {
        _view = view;
        _serverConnector = serverConnector;
    }

    #region Base

    public bool IsAuthorized()
    {
        return _session != 0;
    }

    public void ResetSession()
    {
        _session = 0;
    }

    /// <summary>
    /// These four exact strings count as transport failures. Any other reply, even an empty one, is
    /// treated as a body to parse.
    /// </summary>
    private bool CheckResponse(string response)
    {
        if (response == "server-error" || response == "no-connection" || response == "timeout" || response == "unknown-error")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the requester id into the message's top-level ppid; each of the five message builders
    /// calls this.
    /// </summary>
    private void PrepareBaseMessage(BaseServerMessage severMessage, BaseRequestData requestData)
    {
        severMessage.ppid = requestData.Id;
    }

    private bool CheckServerResponse(ServerDataModel.BaseServerResponse response)
    {
        return response.success;
    }

    #endregion

    #region Authorization

    private void AuthorizeImpl(AuthRequestData data, Action<string> callback)
    {
        AuthenticationMessage authMess = new AuthenticationMessage();
        PrepareBaseMessage(authMess, data);
        authMess.@params.first_name = data.FirstName;
        authMess.@params.last_name = data.LastName;
        authMess.@params.ppid = data.Id;
        authMess.@params.friends = data.Friends;
        authMess.@params.sex = data.sex;
        authMess.@params.access_token = data.AccessToken;
        // A type other than FB, OK or VK leaves params.type at its initial value.
        switch(data.type)
        {
            case SocialNetworkType.FB:
                authMess.@params.type = "fb";
                break;
            case SocialNetworkType.OK:
                authMess.@params.type = "ok";
                break;
            case SocialNetworkType.VK:
                authMess.@params.type = "vk";
                break;
        }

        string str = authMess.ToJsonString();
        // Only the logged copy has the access token replaced by ***, and the message actually sent
        // is serialized again without masking. A null or empty token skips Replace, which would
        // throw on a null or empty search string.
        string logged = string.IsNullOrEmpty(data.AccessToken) ? str : str.Replace(data.AccessToken, "***");
        WriteLog("auth_message", logged);

        _serverConnector.Send(authMess.ToJsonString(), callback);
    }

    /// <summary>
    /// Starts at Exit, so a failed reply whose error id is not 2 ends the request. On success it
    /// reads the reply as an AuthResponse and adopts its session only when it is positive, so a
    /// reply carrying session 0 keeps the current one.
    /// </summary>
    private SessionCheckResult CheckResponseSession(string response)
    {
        SessionCheckResult result = SessionCheckResult.Exit;

        JsonObject.JSON json = new JsonObject.JSON(response);

        ServerDataModel.BaseServerResponse baseServerResponse = new ServerDataModel.BaseServerResponse();
        baseServerResponse.ReadFromJson(json);

        if (baseServerResponse.success)
        {
            ServerDataModel.AuthResponse authResponse = new ServerDataModel.AuthResponse();
            authResponse.ReadFromJson(json);

            if (authResponse.data.player.session > 0)
            {
                _session = authResponse.data.player.session;
            }

            result = SessionCheckResult.Simple;
        }
        else
        {
            ServerDataModel.ErrorResponse errorResponse = new ServerDataModel.ErrorResponse();
            errorResponse.ReadFromJson(json);

            Debug.Log(string.Format("{0} {1}", errorResponse.error.id, json.serialized));
            if (!errorResponse.error.IsEmpty() && errorResponse.error.id == SESSION_ERROR_CODE)
            {
                result = SessionCheckResult.Reconnect;
            }
        }

        return result;
    }

    /// <summary>
    /// Resends authentication with the request's data and reports true only when the reply is
    /// neither a transport failure nor success=false. Unlike CheckResponseSession, it stores the
    /// reply's session even when that value is 0.
    /// </summary>
    private void TryReconnect(AuthRequestData data, Action<bool> callback)
    {
        AuthorizeImpl(data, response => {
            WriteLog("auth_response", response);

            if (!CheckResponse(response))
            {
                callback(false);
                return;
            }

            JsonObject.JSON jsonObject = new JsonObject.JSON(response);

            ServerDataModel.BaseServerResponse baseServerResponse = new ServerDataModel.BaseServerResponse();
            baseServerResponse.ReadFromJson(jsonObject);

            if (!baseServerResponse.success)
            {
                callback(false);
                return;
            }

            ServerDataModel.AuthResponse authResponse = new ServerDataModel.AuthResponse();
            authResponse.ReadFromJson(jsonObject);

            _session = authResponse.data.player.session;
            callback(true);
        });
    }

    #endregion

    #region Public API

    /// <summary>
    /// Example: with _session at 0 the call authenticates first, and if that returns session 57,
    /// SyncImpl sends with session 57. A failed authentication gives callback(null) without sending
    /// any sync message.
    /// </summary>
    public void Sync(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback)
    {
        if (!IsAuthorized())
        {
            TryReconnect(data, success => {
                if (success)
                {
                    SyncImpl(data, callback);
                }
                else
                {
                    callback(null);
                }
            });
        }
        else
        {
            SyncImpl(data, callback);
        }
    }

    /// <summary>
    /// reconnect is true on the first attempt. The retry after reauthentication passes false, so a
    /// second session error returns null instead of reauthenticating again.
    /// </summary>
    private void SyncImpl(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback, bool reconnect = true)
    {
        SyncMessage syncMess = new SyncMessage();
        PrepareBaseMessage(syncMess, data);
        // The session is stamped before serialization because the string is built once and then
        // sent unchanged.
        syncMess.session = _session;
        UserDataHolder.PrepareMessage(syncMess.@params);

        string str = syncMess.ToJsonString();
        WriteLog("sync_message", str);

        _serverConnector.Send(str, response => {
            WriteLog("sync_response", response);
            if (!CheckResponse(response))
            {
                callback(null);
                return;
            }

            switch (CheckResponseSession(response))
            {
                case SessionCheckResult.Simple:
                    ServerDataModel.SyncResponse serverSyncResponse = new ServerDataModel.SyncResponse();
                    // The reply is parsed a second time here, because CheckResponseSession keeps
                    // only the session and not the parsed object.
                    serverSyncResponse.ReadFromJson(new JsonObject.JSON(response));
                    callback(serverSyncResponse);
                    break;
                case SessionCheckResult.Reconnect:
                    if (reconnect)
                    {
                        TryReconnect(data, success => {
                            if (success)
                            {
                                SyncImpl(data, callback, false);
                            }
                            else
                            {
                                callback(null);
                            }
                        });
                    }
                    else
                    {
                        callback(null);
                    }
                    break;
                case SessionCheckResult.Exit:
                    callback(null);
                    break;
            }
        });
    }

    /// <summary>
    /// Uses the same authenticate-first flow as Sync, for a post whose kind comes from
    /// data.requestType.
    /// </summary>
    public void PostMessage(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
    {
        if (!IsAuthorized())
        {
            TryReconnect(data, success => {
                if (success)
                {
                    PostMessageImpl(data, callback);
                }
                else
                {
                    callback(null);
                }
            });
        }
        else
        {
            PostMessageImpl(data, callback);
        }
    }

    private void PostMessageImpl(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = true)
    {
        PostServerMessage postMess = new PostServerMessage(data.requestType);
        PrepareBaseMessage(postMess, data);
        data.PrepareMessage(postMess);

        // Set after data.PrepareMessage, so data.Id overrides any ppid that PrepareMessage put in
        // params.
        postMess.@params.ppid = data.Id;

        postMess.session = _session;

        string str = postMess.ToJsonString();
        WriteLog("post_message", str);

        _serverConnector.Send(str, response => {

            Debug.Log(response);
            WriteLog("post_responce", response);
            if (!CheckResponse(response))
            {
                callback(null);
                return;
            }

            switch (CheckResponseSession(response))
            {
                case SessionCheckResult.Simple:
                    ServerDataModel.BaseServerResponse baseServerResponse = new ServerDataModel.BaseServerResponse();
                    baseServerResponse.ReadFromJson(new JsonObject.JSON(response));
                    callback(baseServerResponse);
                    break;
                case SessionCheckResult.Reconnect:
                    if (reconnect)
                    {
                        TryReconnect(data, success => {
                            if (success)
                            {
                                PostMessageImpl(data, callback, false);
                            }
                            else
                            {
                                callback(null);
                            }
                        });
                    }
                    else
                    {
                        callback(null);
                    }
                    break;
                case SessionCheckResult.Exit:
                    callback(null);
                    break;
            }
        });
    }

    /// <summary>
    /// Unlike the other public calls, this one does not authenticate on demand: without a session,
    /// the callback gets null at once.
    /// </summary>
    public void GetBestFriends(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
    {
        if (IsAuthorized())
        {
            GetBestFriendsImpl(data, callback);
        }
        else
        {
            callback(null);
        }
    }

    private void GetBestFriendsImpl(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
    {
        _bestScoreCallback = callback;

        BestScoreMessage bestScoreMess = new BestScoreMessage();
        PrepareBaseMessage(bestScoreMess, data);
        bestScoreMess.session = _session;
        data.PrepareMessage(bestScoreMess);

        string str = bestScoreMess.ToJsonString();
        WriteLog("bestfriends_message", str);

        Debug.Log(str);

        _serverConnector.Send(str, OnBestFreindsFinished);
    }

    /// <summary>
    /// Only transport failures become null. The reply never goes through CheckResponseSession, so a
    /// session error comes back as a parsed BestScoreResponse and _session is not refreshed.
    /// </summary>
    private void OnBestFreindsFinished(string response)
    {
        WriteLog("bestfriends_response", response);
        if (!CheckResponse(response))
        {
            _bestScoreCallback(null);
            return;
        }

        ServerDataModel.BestScoreResponse bestScoreResponse = new ServerDataModel.BestScoreResponse();

        JsonObject.JSON json = new JsonObject.JSON(response);

        bestScoreResponse.ReadFromJson(json);

        _bestScoreCallback(bestScoreResponse);
    }

    public void AcceptPost(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
    {
        if (!IsAuthorized())
        {
            TryReconnect(data, success => {
                if (success)
                {
                    AcceptPostImpl(data, callback);
                }
                else
                {
                    callback(null);
                }
            });
        }
        else
        {
            AcceptPostImpl(data, callback);
        }
    }

    /// <summary>
    /// Public like the wrappers but skips the authorization check, so calling it directly while
    /// _session is 0 sends session 0.
    /// </summary>
    public void AcceptPostImpl(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = true)
    {
        AcceptServerMessage acceptMess = new AcceptServerMessage();
        PrepareBaseMessage(acceptMess, data);
        acceptMess.session = _session;
        data.PrepareMessage(acceptMess);

        string str = acceptMess.ToJsonString();
        WriteLog("accept_request_message", str);

        _serverConnector.Send(str, response => {
            WriteLog("accept_request_response", response);
            if (!CheckResponse(response))
            {
                callback(null);
                return;
            }

            switch (CheckResponseSession(response))
            {
                case SessionCheckResult.Simple:
                    ServerDataModel.BaseServerResponse baseServerResponse = new ServerDataModel.BaseServerResponse();
                    baseServerResponse.ReadFromJson(new JsonObject.JSON(response));
                    callback(baseServerResponse);
                    break;
                case SessionCheckResult.Reconnect:
                    if (reconnect)
                    {
                        TryReconnect(data, success => {
                            if (success)
                            {
                                AcceptPostImpl(data, callback, false);
                            }
                            else
                            {
                                callback(null);
                            }
                        });
                    }
                    else
                    {
                        callback(null);
                    }
                    break;
                // The default branch covers Exit, matching the other reply handlers.
                default:
                    callback(null);
                    break;
            }
        });
    }

    /// <summary>
    /// Does nothing unless the view's DebugMode is on. Otherwise it writes name:data in pieces of
    /// up to 500 characters between log-start and log-end lines; for example, a 1,050-character
    /// output logs pieces of 500, 500 and 50.
    /// </summary>
    private void WriteLog(string name, string data)
    {
        if (!_view.DebugMode)
        {
            return;
        }

        string output = string.Format("{0}:{1}", name, data);
        List<string> splitedString = chunkMyStr(output, 500);

        Debug.Log("log-start");
        foreach (string str in splitedString)
        {
            Debug.Log(str);
        }
        Debug.Log("log-end");
    }

    /// <summary>
    /// Cuts into pieces of chunkSize characters with a shorter last piece; a 1,200-character string
    /// gives 500, 500 and 200. An empty string gives an empty list.
    /// </summary>
    private List<string> chunkMyStr(string str, int chunkSize)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < str.Length; i += chunkSize)
        {
            string chunk = str.Substring(i, (str.Length - i) <= chunkSize ? (str.Length - i) : chunkSize);

            list.Add(chunk);
        }

        return list;
    }

    #endregion
}
