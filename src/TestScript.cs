/*
 * Exercises JSON building and parsing, server messages and HTTP requests. Start logs a JSON object
 * with an empty "toys" array. ParseCards turns a cards JSON taken from TextInput into
 * tab-separated rows. TestSerialize and OnMessageSended build SyncMessage payloads, and the latter
 * sends one carrying the session from an auth reply. Pressing Space queues a request to a test
 * URL, and AddRequest, NextRequest and OnRequestFinished run queued requests one at a time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TestScript : MonoBehaviour 
{
    public GameObject Prefab;
    public string data;
    public OfferType Action;
    public bool Chest;
    public Transform WindowPoint;

    private SocialData _socialData;

    public List<string> TotalIds;
    public List<string> Result;

    public GameObject RequestPrefab;
    private List<RequestObjectData> _list = new List<RequestObjectData>();
    private RequestObject _currentRequest;
    private RequestObjectData _currentData;

    public ServerConnector ServerConnector;

    private LevelLoadingController loader;
    public RemoteLevelLoadingController RLevelLoader;

    public string TextInput;
    public string RuText;
    public string EnText;

    private string ppid = "YOUR_PLAYER_ID";

    /// <summary>
    /// Titles for one image, merged from all cards that share its image number.
    /// </summary>
    private class PostImageData
    {
        public int image;
        public string TextEn;
        public string TextRu;
    }

    void Start()
    {

        List<JsonObject.JSON> list = new List<JsonObject.JSON>();
        for (int i = 0; i < 69; i++)
        {
        }
        JsonObject.JSON parentJson = new JsonObject.JSON();
        parentJson.fields.Add("toys", list.ToArray());
        Debug.Log(parentJson.serialized);
    }

    void ParseCards()
    {
        string result = string.Empty;

        JsonObject.JSON json = new JsonObject.JSON(TextInput);
        JsonObject.JSON[] cards = json.ToArray<JsonObject.JSON>("cards");

        List<PostImageData> images = new List<PostImageData>();
        foreach (JsonObject.JSON card in cards)
        {
            int image = card.ToInt("image");
            string platform = card.ToString("platform_type");
            PostImageData postImageData = null;
            foreach (var item in images)
            {
                if (item.image == image)
                {
                    postImageData = item;
                    break;
                }
            }
            // A "fb" card sets the English title and any other platform the Russian one; a later
            // card for the same image overwrites that title.
            if (postImageData == null)
            {
                postImageData = new PostImageData();
                postImageData.image = image;
                if (platform == "fb")
                    postImageData.TextEn = card.ToString("title");
                else
                    postImageData.TextRu = card.ToString("title");
                images.Add(postImageData);
            }
            else
            {
                if (platform == "fb")
                    postImageData.TextEn = card.ToString("title");
                else
                    postImageData.TextRu = card.ToString("title");
            }
        }

        foreach (var item in images)
        {
            string id = string.Format("CardPost{0}", item.image);
            // Newlines become a literal \n so each image fits on one line; both titles must be
            // present, since a null title makes Replace throw.
            string srRu = item.TextRu.Replace("\n", "\\n");
            string srEn = item.TextEn.Replace("\n", "\\n");
            // Image 7 yields "CardPost7", a tab, the Russian title, a tab, the English title and a
            // CRLF.
            result += string.Format("{0}\t{1}\t{2}\r\n", id, srRu, srEn);
        }

        Debug.Log(result);
    }
    
    void TestSerialize()
    {
        SyncMessage sync = new SyncMessage();

        ServerDataModel.OpenedBag bag = new ServerDataModel.OpenedBag();
        bag.bags.Add(1, true);
        sync.@params.opened_bags.Add(0, bag);

        ServerDataModel.Season season = new ServerDataModel.Season();
        ServerDataModel.Level lvl = new ServerDataModel.Level();
        lvl.score = 10000;
        lvl.wins = 1;
        lvl.stars = 3;
        season.levels.Add(0, lvl);
        sync.@params.levels_complete.Add(0, season);
        
        Debug.Log(sync.ToJsonString());
    }

    private void OnMessageSended(string response)
    {
        ServerDataModel.AuthResponse authResponse = new ServerDataModel.AuthResponse();
        authResponse.ReadFromJson(new JsonObject.JSON(response));
        Debug.Log(authResponse.data.player.session);

        SyncMessage sync = new SyncMessage();
        
        ServerDataModel.OpenedBag bag = new ServerDataModel.OpenedBag();
        bag.bags.Add(1, true);
        sync.@params.opened_bags.Add(0, bag);

        // The session comes from the auth reply, which ties this sync to that login.
        sync.session = authResponse.data.player.session;
        sync.ppid = ppid;

        ServerDataModel.Season season = new ServerDataModel.Season();
        ServerDataModel.Level lvl = new ServerDataModel.Level();
        lvl.score = 10000;
        lvl.wins = 1;
        lvl.stars = 3;
        season.levels.Add(0, lvl);
        sync.@params.levels_complete.Add(0, season);

        string json = sync.ToJsonString();
        Debug.Log(json);
        // The reply arrives in OnSyncMessageSended, which parses and logs it.
        ServerConnector.Send(sync.ToJsonString(), OnSyncMessageSended);
    }

    private void OnSyncMessageSended(string response)
    {
        Debug.Log(response);
        ServerDataModel.SyncResponse resp = new ServerDataModel.SyncResponse();
        // Reads the reply into a SyncResponse and logs its sync part serialized again.
        resp.ReadFromJson(new JsonObject.JSON(response));

        Debug.Log(resp.sync.ToJsonObject().serialized);
    }

    private void AddRequest(RequestObjectData data)
    {
        // Queues the request and starts it at once if none is running.
        _list.Add(data);
        NextRequest();
    }

    private void StartRequest(RequestObjectData data)
    {
        // Each request gets its own instance of RequestPrefab, which must carry a RequestObject.
        GameObject go = Instantiate(RequestPrefab);
        _currentRequest = go.GetComponent<RequestObject>();
        _currentData = data;
        _currentRequest.Send(data, OnRequestFinished);
    }

    private void NextRequest()
    {
        // Only one request runs at a time; OnRequestFinished clears _currentRequest before asking
        // for the next one.
        if (_currentRequest == null &&
            _list != null && _list.Count > 0)
        {
            // Takes the last queued entry, so pending requests run newest first.
            StartRequest(_list[_list.Count-1]);
        }
    }

    private void OnRequestFinished(string result)
    {
        Debug.Log(result);
        // The finished entry leaves the queue before the next one starts, so it is never picked
        // again.
        _list.Remove(_currentData);
        _currentRequest = null;
        NextRequest();
    }

    void Update()
    {
        // Each Space press queues one request to the test URL.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            RequestObjectData data = new RequestObjectData();
            data.url = "http://date.jsontest.com/";

            AddRequest(data);
        }
    }
}
