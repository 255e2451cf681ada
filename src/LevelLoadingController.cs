/*
 * Loads the game's season list from a chosen data source and serves level and task data by season
 * and level index. For the local source, LoadLevels takes seasons from a bundled SeasonsDatabase
 * resource. For a server source, it switches the ServerConnector to that server and asks the
 * remote controller to refresh the cached pack. It then waits until isRemoteDataReceived is set,
 * restores the server and parses the cached JSON. GetLevelFieldData and GetTaskForLevel read
 * _seasons, so they need a finished load.
 */
using LevelLoading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class LevelLoadingController : IInitializable, ILevelLoadingController
{
    readonly ServerConnector _serverConnector;
    readonly IRemoteLevelLoadingController _remoteLevelLoadingController;

    DataSource _source;
    List<Season> _seasons;
    const string ID_KEY = "id";
    string _levelsText;

    /// <summary>
    /// Set false before a remote check and set true by the remote controller, while LoadLevels
    /// polls it.
    /// </summary>
    public bool isRemoteDataReceived { get; set; }

    /// <summary>
    /// Setting the source starts a fresh load at once.
    /// </summary>
    public DataSource Source {
        get { return _source; }
        set {
            _source = value;
            ChangeSource();
        }
    }

    public LevelLoadingController(ServerConnector serverConnector, IRemoteLevelLoadingController remoteLevelLoadingController)
    {
        _serverConnector = serverConnector;
        _remoteLevelLoadingController = remoteLevelLoadingController;
        // Gives the remote controller a back-reference so it can raise isRemoteDataReceived.
        _remoteLevelLoadingController.LevelLoadingController = this;
    }

    public void ChangeSource()
    {
        CoroutineExtensions.Execute(LoadLevels());
    }

    public void Initialize()
    {
        CoroutineExtensions.Execute(LoadLevels());
    }

    public LevelFieldData GetLevelFieldData(int seasonIndex, int levelIndex, LevelType type)
    {
		LevelFieldData data = new LevelFieldData();
        data.Read(GetLevel(seasonIndex, levelIndex, type));
		return data;
    }

    public TaskData GetTaskForLevel(int seasonIndex, int levelIndex, LevelType type)
    {
        return ReadLevelTask(GetLevel(seasonIndex, levelIndex, type));
    }

    IEnumerator LoadLevels()
    {
        JsonObject.JSON json = null;

        // The current server is saved here and restored after the wait, so the switch lasts only
        // for the check.
        ServerPicked server = _serverConnector.Server;
        switch (_source) {
            case DataSource.ProductServer:
                _serverConnector.Server = ServerPicked.ProductServer;
                break;
            case DataSource.TestAServer:
                _serverConnector.Server = ServerPicked.TestAServer;
                break;
            case DataSource.TestBServer:
                _serverConnector.Server = ServerPicked.TestBServer;
                break;
            case DataSource.LocalDatabase:
            default:
                // The local branch ends here, leaving the server untouched and the remote cache
                // unused.
                SeasonsDatabase res = (SeasonsDatabase)Resources.Load("SeasonsDatabase", typeof(SeasonsDatabase));
                res.Initialize();
                _seasons = res.data.Seasons;
                yield break;
        }
        
        isRemoteDataReceived = false;
        // CheckLevels sets the flag when no refresh is due, when a due refresh cannot start, and
        // when the refresh ends, stored or failed; the cache then holds the last good download.
        _remoteLevelLoadingController.CheckLevels();
        // The flag is polled once per frame with no timeout, so the coroutine waits until it is
        // raised.
        while (!isRemoteDataReceived)
        {
            yield return new WaitForEndOfFrame();
        }
        _serverConnector.Server = server;

        // The cache holds the last successful download.
        if (PlayerPrefs.HasKey(RemoteLevelLoadingController.LOCAL_LEVELS_KEY)) {
            json = new JsonObject.JSON(PlayerPrefs.GetString(RemoteLevelLoadingController.LOCAL_LEVELS_KEY));
        }

        if (json != null) {
            try {
                JsonObject.JSON data = json.ToJSON("data");
                JsonObject.JSON[] seasons = data.ToArray<JsonObject.JSON>("seasons");
                _seasons = new List<Season>();
                for (int i = 0; i < seasons.Length; i++) {
                    Season season = new Season();
                    season.ReadFromJson(seasons[i]);
                    _seasons.Add(season);
                }
            } catch {
                Debug.Log("json not valid!");
            }
            // Sorting by Number makes seasonIndex follow season number. For example, seasons 3, 1,
            // 2 in the JSON end up at indices 0, 1, 2 as seasons 1, 2, 3.
            _seasons.Sort((Season x, Season y) => {
                return x.Number.CompareTo(y.Number);
            });
        }
    }

    LevelLoading.Level GetLevel(int seasonIndex, int levelIndex, LevelType type)
    {
        // Any type other than Normal returns the paywall level, and levelIndex is then ignored.
        return type == LevelType.Normal ? _seasons[seasonIndex].levels[levelIndex] : _seasons[seasonIndex].paywall;
    }

    TaskData ReadLevelTask(LevelLoading.Level level)
    {
		TaskData data = new TaskData();
        data.Read(level);
		return data;
    }

    LevelLoading.Level ParseSingleLevel(int seasonIndex, int levelIndex, LevelType type)
    {
        LevelLoading.Level levelData = null;
        JsonObject.JSON root = new JsonObject.JSON(_levelsText);
        JsonObject.JSON data = root.ToJSON("data");
        JsonObject.JSON[] seasons = data.ToArray<JsonObject.JSON>("seasons");
        if (seasonIndex >= 0 && seasonIndex < seasons.Length) {
            Season season = new Season();
            if (type == LevelType.Normal) {
                levelData = season.ReadCurrentLevel(seasons[seasonIndex], levelIndex);
            } else if (type == LevelType.PayWall) {
                levelData = season.ReadPaywallLevel(seasons[seasonIndex]);
            } else {
                levelData = season.ReadCurrentLevel(seasons[seasonIndex], levelIndex);
                Debug.LogError("cannot read level type: " + type);
            }
        }

        return levelData;
    }

    public void CheckLevels()
    {
        _remoteLevelLoadingController.CheckLevels();
    }
}
