/*
 * Builds a flat analytics record for one event. The constructor takes a snapshot from
 * UserDataHolder of the player's coin, bonus and lives balances, the current level and the
 * furthest opened level. Callers fill the remaining public fields before sending. ToDictionary
 * maps every field to its key. ToJsonString serializes that map through JsonObject.JSON, and
 * ToStringDictionary turns the same map into text values. Because the snapshot is taken at
 * construction, an instance reflects game state at the moment it was created, not at the moment it
 * is serialized.
 */
using System.Collections.Generic;

public class AnalyticsEvent : IAnalyticsObject
{
    private readonly IScenesController _scenesController;
    private readonly SceneParamsRepository _sceneParamsRepository;

    /// <summary>
    /// Callers set these public fields after construction. ToDictionary adds every field without
    /// checking it, so any field left unset goes out as a null string or a zero int.
    /// </summary>
    public string event_id;
    public string event_name;
    public string event_category;
    public string event_label;
    public int event_value;
    public int event_count;
    public int coin_operations;
    public int item_operations;
    public int value2;
    public int value3;
    public int value4;
    public int value5;
    public int value6;
    public string text1;
    public string text2;
    public string text3;
    public string screen;
    public int balance_coin;
    public int balance_item;
    public int balance_attempts;
    public int location_star_total;
    public int level;
    public string level_label;
    public int max_level;
    public int game_count;
    public string location_mode;
    public string app_id;
    public string app_version;
    public string environment;
    public string idfv_gadid;
    public string android_id;
    public string device_language;
    public string device_manufacturer;
    public string device_model;
    public int device_network;
    public string screen_resolution;
    public string os_name;
    public string os_version;    
    public string install_time;    
    public string uid;
    public int user_age_app;
    public string user_gender_app;
    public string user_country_app;
    public string user_city_app;
    public int user_friends_total;
    public int user_friends_app;
    public int user_friends_invitable;
    public string auth_platform;
    /// <summary>
    /// These are the keys that ToDictionary uses. Most of them equal the field name, but event_name
    /// is sent as "event" and app_id as "app". Renaming a field therefore does not change its key
    /// in the payload.
    /// </summary>
    private const string EVENT_ID_KEY = "event_id";
    private const string EVENT_NAME_KEY = "event";
    private const string EVENT_CATEGORY_KEY = "event_category";
    private const string EVENT_LABEL_KEY = "event_label";
    private const string EVENT_VALUE_KEY = "event_value";
    private const string EVENT_COUNT_KEY = "event_count";
    private const string COIN_OPERATIONS_KEY = "coin_operations";
    private const string ITEM_OPERATIONS_KEY = "item_operations";
    private const string VALUE2_KEY = "value2";
    private const string VALUE3_KEY = "value3";
    private const string VALUE4_KEY = "value4";
    private const string VALUE5_KEY = "value5";
    private const string VALUE6_KEY = "value6";
    private const string TEXT1_KEY = "text1";
    private const string TEXT2_KEY = "text2";
    private const string TEXT3_KEY = "text3";
    private const string SCREEN_KEY = "screen";
    private const string SCREEN_RESOLUTION_KEY = "screen_resolution";
    private const string BALANCE_COIN_KEY = "balance_coin";
    private const string BALANCE_ITEM_KEY = "balance_item";
    private const string BALANCE_ATTEMPTS_KEY = "balance_attempts";
    private const string LOCATION_STAR_TOTAL_KEY = "location_star_total";
    private const string LEVEL_KEY = "level";
    private const string LEVEL_LABEL_KEY = "level_label";
    private const string MAX_LEVEL_KEY = "max_level";
    private const string GAME_COUNT_KEY = "game_count";
    private const string LOCATION_MODE_KEY = "location_mode";
    private const string APP_VERSION_KEY = "app_version";
    private const string ENVIRONMENT_KEY = "environment";
    private const string IDFV_GADID_KEY = "idfv_gadid";
    private const string ANDROID_ID_KEY = "android_id";
    private const string DEVICE_LANGUAGE_KEY = "device_language";
    private const string DEVICE_MANUFACTURER_KEY = "device_manufacturer";
    private const string DEVICE_MODEL_KEY = "device_model";
    private const string DEVICE_NETWORK_KEY = "device_network";
    private const string UID_KEY = "uid";
    private const string USER_AGE_APP_KEY = "user_age_app";
    private const string USER_GENDER_APP_KEY = "user_gender_app";
    private const string USER_COUNTRY_APP_KEY = "user_country_app";
    private const string USER_CITY_APP_KEY = "user_city_app";
    private const string USER_FRIENDS_TOTAL_KEY = "user_friends_total";
    private const string USER_FRIENDS_APP_KEY = "user_friends_app";
    private const string USER_FRIENDS_INVITABLE_KEY = "user_friends_invitable";
    private const string AUTH_PLATFORM_KEY = "auth_platform";
    private const string INSTALL_TIME_KEY = "install_time";
    private const string APP_ID_KEY = "app";
    private const string OS_NAME_KEY = "os_name";
    private const string OS_VERSION_KEY = "os_version";

    /// <summary>
    /// The scene controller and the params repository decide which level the event refers to. While
    /// the game scene is current, the game scene's parameters are used; otherwise the level is
    /// reported as 0.
    /// </summary>
    public AnalyticsEvent(IScenesController scenesController, SceneParamsRepository sceneParamsRepository)
    {
        _scenesController = scenesController;
        _sceneParamsRepository = sceneParamsRepository;        
        balance_coin = UserDataHolder.GetCoins();
        // balance_item is the sum of the three bonus counts. For example, 2 Line, 1 Single and 0
        // Mixer give 3.
        balance_item = UserDataHolder.GetBonus(BonusType.Line) + UserDataHolder.GetBonus(BonusType.Single) + UserDataHolder.GetBonus(BonusType.Mixer);
        balance_attempts = UserDataHolder.GetLives();
        // level_label is set to "z" here, and no other member of this class changes it.
        level_label = "z";
        // Outside the game scene, location_star_total keeps its default of 0, and location_mode is
        // still "default".
        if (_scenesController.CurrentScene == SceneId.Game)
        {
            GameParams gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            location_star_total = UserDataHolder.GetStarsForSeason(gameParams.Season);            
            if (gameParams.LevelType == LevelType.Normal)
            {
                location_mode = "default";
                // Normal levels get a 1-based number that runs across seasons. If
                // MAX_LEVEL_IN_SEASON were 20, season 2 with level index 5 would give 2*20+5+1 =
                // 46.
                level = gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + gameParams.Level + 1;
            }            
            else
            {
                location_mode = "paywall";
                // Other level types are numbered only by their own index, 1-based and with no
                // season offset, so level index 3 is reported as 4.
                level = gameParams.Level + 1;
            }
        }
        else
        {
            location_mode = "default";
            level = 0;
        }

        // When there is no opened-level data, max_level stays 0. Otherwise it uses the same
        // season-times-capacity formula as normal levels, so it is comparable with level.
        OpenedLevelData data = UserDataHolder.GetOpenedLevel();
        if (data != null)
        {
            max_level = data.OpenedSeason * Constants.MAX_LEVEL_IN_SEASON + data.OpenedLevel + 1;
        }
    }

    /// <summary>
    /// Hands the ToDictionary map to a JsonObject.JSON as its fields and returns that object's
    /// serialized text.
    /// </summary>
    public string ToJsonString()
    {
        JsonObject.JSON json = new JsonObject.JSON();
        json.fields = ToDictionary();
        return json.serialized;
    }

    /// <summary>
    /// Builds a new dictionary on each call from a fresh ToDictionary map. Null values stay null
    /// rather than becoming empty strings, and ints become their ToString text.
    /// </summary>
    public Dictionary<string, string> ToStringDictionary()
    {
        Dictionary<string, string> res = new Dictionary<string, string>();
        Dictionary<string, object> originalDictionary = ToDictionary();
        foreach (KeyValuePair<string, object> pair in originalDictionary)
        {
            res.Add(pair.Key, pair.Value == null ? null : pair.Value.ToString());
        }
        return res;
    }

    /// <summary>
    /// Uses Add for every key, so two key constants with the same text would throw
    /// ArgumentException. Ints are boxed, and strings may be null.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add(EVENT_ID_KEY, event_id);
        dict.Add(EVENT_NAME_KEY, event_name);
        dict.Add(EVENT_CATEGORY_KEY, event_category);
        dict.Add(EVENT_LABEL_KEY, event_label);
        dict.Add(EVENT_VALUE_KEY, event_value);
        dict.Add(EVENT_COUNT_KEY, event_count);
        dict.Add(COIN_OPERATIONS_KEY, coin_operations);
        dict.Add(ITEM_OPERATIONS_KEY, item_operations);
        dict.Add(VALUE2_KEY, value2);
        dict.Add(VALUE3_KEY, value3);
        dict.Add(VALUE4_KEY, value4);
        dict.Add(VALUE5_KEY, value5);
        dict.Add(VALUE6_KEY, value6);
        dict.Add(TEXT1_KEY, text1);
        dict.Add(TEXT2_KEY, text2);
        dict.Add(TEXT3_KEY, text3);
        dict.Add(SCREEN_KEY, screen);
        dict.Add(BALANCE_COIN_KEY, balance_coin);
        dict.Add(BALANCE_ITEM_KEY, balance_item);
        dict.Add(BALANCE_ATTEMPTS_KEY, balance_attempts);
        dict.Add(LOCATION_STAR_TOTAL_KEY, location_star_total);
        dict.Add(LEVEL_KEY, level);
        dict.Add(LEVEL_LABEL_KEY, level_label);
        dict.Add(MAX_LEVEL_KEY, max_level);
        dict.Add(GAME_COUNT_KEY, game_count);
        dict.Add(LOCATION_MODE_KEY, location_mode);
        dict.Add(APP_ID_KEY, app_id);
        dict.Add(APP_VERSION_KEY, app_version);
        dict.Add(ENVIRONMENT_KEY, environment);
        dict.Add(IDFV_GADID_KEY, idfv_gadid);
        dict.Add(ANDROID_ID_KEY, android_id);
        dict.Add(DEVICE_LANGUAGE_KEY, device_language);
        dict.Add(DEVICE_MANUFACTURER_KEY, device_manufacturer);
        dict.Add(DEVICE_MODEL_KEY, device_model);
        dict.Add(SCREEN_RESOLUTION_KEY, screen_resolution);
        dict.Add(DEVICE_NETWORK_KEY, device_network);
        dict.Add(INSTALL_TIME_KEY, install_time);
        dict.Add(OS_NAME_KEY, os_name);
        dict.Add(OS_VERSION_KEY, os_version);
        dict.Add(UID_KEY, uid);
        dict.Add(USER_AGE_APP_KEY, user_age_app);
        dict.Add(USER_GENDER_APP_KEY, user_gender_app);
        dict.Add(USER_COUNTRY_APP_KEY, user_country_app);
        dict.Add(USER_CITY_APP_KEY, user_city_app);
        dict.Add(USER_FRIENDS_TOTAL_KEY, user_friends_total);
        dict.Add(USER_FRIENDS_APP_KEY, user_friends_app);
        dict.Add(USER_FRIENDS_INVITABLE_KEY, user_friends_invitable);
        dict.Add(AUTH_PLATFORM_KEY, auth_platform);
        return dict;
    }
}
