/*
 * Keeps a cached copy of the remote level pack in PlayerPrefs and refreshes it about once a day.
 * CheckLevels compares the time since the last successful hash check with one day. When a refresh
 * is due, RefreshLevels fetches the pack hash and then the pack itself through two POST
 * coroutines. The downloaded text and its hash go under LOCAL_LEVELS_KEY and LOCAL_LEVELS_HASH,
 * where LevelLoadingController reads them. Every path that ends or skips a refresh raises
 * isRemoteDataReceived on the linked loader, except the Local server and the not-ready case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonObject;
using UnityEngine;
using Zenject;

public class RemoteLevelLoadingController : IInitializable, IRemoteLevelLoadingController
{
    public const string LOCAL_LEVELS_KEY = "LocalLevels";
    public const string LOCAL_LEVELS_HASH = "LocalLevelsHash";
    string _levelsHash;

    const string CHECK_TIME = "CheckTime";
    const string SEASONS_VERSION = "v2";
    readonly ServerConnector _serverConnector;
    DateTime _checkTime;
    const bool _debugMode = true;
    /// <summary>
    /// Cleared when a refresh starts and set again only when the pack download ends, so only one
    /// refresh runs at a time.
    /// </summary>
    bool _isReady = true;

    /// <summary>
    /// Set by LevelLoadingController's constructor, and dereferenced by CheckLevels and the
    /// callbacks.
    /// </summary>
    public ILevelLoadingController LevelLoadingController { get; set; }

    public RemoteLevelLoadingController(ServerConnector serverConnector)
    {
        _serverConnector = serverConnector;
    }

    public void Initialize()
    {
        _checkTime = DateTime.Now;
        if (PlayerPrefs.HasKey(CHECK_TIME))
        {
            string timeString = PlayerPrefs.GetString(CHECK_TIME);
            // On a parse failure TryParse leaves DateTime.MinValue, which makes the next check due
            // at once.
            DateTime.TryParse(timeString, out _checkTime);
        }
        else
        {
            // On a first run this stores a time one day back, so the first CheckLevels is already
            // due.
            _checkTime = DateTime.Now - new TimeSpan(24, 0, 0);
            PlayerPrefs.SetString(CHECK_TIME, _checkTime.ToString("yyyy.MM.dd HH:mm:ss"));
        }
    }

    public void CheckLevels()
    {
        if (_serverConnector.Server == ServerPicked.Local)
        {
            return;
        }
        var delta = DateTime.Now - _checkTime;
        WriteLog("[RemoteLevelLoader] check time delta: " + delta.TotalHours);
        // For example, a check 30 hours ago gives TotalDays 1.25 and starts a refresh, while 20
        // hours ago gives about 0.83 and does not.
        if (delta.TotalDays >= 1d)
        {
            RefreshLevels();
        }
        else
        {
            // No refresh is due, so the cached pack stands and the waiting loader may read it.
            LevelLoadingController.isRemoteDataReceived = true;
        }
    }

    void RefreshLevels()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // A call while _isReady is false starts no request and raises no flag.
            if (_isReady)
            {
                _isReady = false;
                CoroutineExtensions.Execute(LoadRemoteHash(OnRemoteHashRecieved));
                WriteLog("[RemoteLevelLoader] start refresh");
            }
            else
            {
                WriteLog("[RemoteLevelLoader] not ready");
            }
        }
        else
        {
            // With no connection the refresh cannot start, so the cached pack stands.
            LevelLoadingController.isRemoteDataReceived = true;
        }
    }

    void OnRemoteHashRecieved(string remoteHash)
    {
        WriteLog("[RemoteLevelLoader] hash: " + remoteHash);
        // An empty hash means the request failed. The waiting loader then reads the cached pack,
        // and _isReady stays false, so later refreshes log "not ready".
        if (string.IsNullOrEmpty(remoteHash))
        {
            LevelLoadingController.isRemoteDataReceived = true;
        }
        else
        {
            bool needUpgrade = false;
            string localHash = string.Empty;

            if (PlayerPrefs.HasKey(LOCAL_LEVELS_HASH))
            {
                localHash = PlayerPrefs.GetString(LOCAL_LEVELS_HASH);
            }

            if (!string.IsNullOrEmpty(localHash))
            {
                if (localHash != remoteHash)
                {
                    WriteLog(string.Format("[RemoteLevelLoader] Local-({0},{1})", remoteHash, localHash));
                    needUpgrade = true;
                }
            }
            else if (_levelsHash != remoteHash)
            {
                WriteLog(string.Format("[RemoteLevelLoader] Static-({0},{1})", remoteHash, _levelsHash));
                needUpgrade = true;
            }

            needUpgrade = true;
            if (needUpgrade)
            {
                // The remote hash is passed on so it is stored together with the pack it
                // describes.
                CoroutineExtensions.Execute(LoadRemoteLevel(remoteHash));
            }
            else
            {
                WriteLog("[RemoteLevelLoader] End refresh - no changes");
            }
        }
    }

    IEnumerator LoadRemoteHash(Action<string> callback)
    {
        WriteLog("[RemoteLevelLoader] Start load hash");
        JSON postObject = new JSON();
        // The body is {"method":"data/seasons_hash","ppid":true,"params":{"version":"v2"}} encoded
        // as UTF-8. WWW with a body sends it as a POST to SERVER_URL.
        postObject.fields.Add("method", "data/seasons_hash");
        postObject.fields.Add("ppid", true);
        JSON parameters = new JSON();
        parameters.fields.Add("version", SEASONS_VERSION);
        postObject.fields.Add("params", parameters);
        byte[] body = Encoding.UTF8.GetBytes(postObject.serialized);

        var www = new WWW(_serverConnector.SERVER_URL, body);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JSON json = new JSON(www.text);
            bool success = json.ToBoolean("success");

            if (success)
            {
                // The check time moves only on a successful response, so a failed check leaves the
                // refresh due on the next CheckLevels.
                _checkTime = DateTime.Now;
                PlayerPrefs.SetString(CHECK_TIME, _checkTime.ToString("yyyy.MM.dd HH:mm:ss"));

                JSON data = json.ToJSON("data");
                string hash = data.ToString("hash");
                callback(hash);
            }
            else
            {
                // Both failure paths pass an empty string, which OnRemoteHashRecieved treats as a
                // failed request.
                callback(string.Empty);
            }
        }
        else
        {
            callback(string.Empty);
        }
    }

    IEnumerator LoadRemoteLevel(string hash)
    {
        WriteLog("[RemoteLevelLoader] start load levels");
        JSON postObject = new JSON();
        // Uses the same envelope as the hash request, with method data/seasons.
        postObject.fields.Add("method", "data/seasons");
        postObject.fields.Add("ppid", true);
        JSON parameters = new JSON();
        parameters.fields.Add("version", SEASONS_VERSION);
        postObject.fields.Add("params", parameters);
        byte[] body = Encoding.UTF8.GetBytes(postObject.serialized);

        var www = new WWW(_serverConnector.SERVER_URL, body);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            JSON json = new JSON(www.text);
            bool success = json.ToBoolean("success");
            if (success)
            {
                // Hash and pack are written only when success is true, so a failed download keeps
                // the previous cache. The stored text keeps the full response envelope, which
                // LoadLevels unwraps through data and seasons.
                PlayerPrefs.SetString(LOCAL_LEVELS_HASH, hash);
                PlayerPrefs.SetString(LOCAL_LEVELS_KEY, www.text);
            }
        }
        // This releases the wait loop in LevelLoadingController.LoadLevels, stored or failed.
        LevelLoadingController.isRemoteDataReceived = true;
        _isReady = true;
        WriteLog("[RemoteLevelLoader] End load levels");
    }

    /// <summary>
    /// All loader logging goes through this one method to Debug.Log.
    /// </summary>
    void WriteLog(string log)
    {
        Debug.Log(log);
    }
}
