/*
 * Holds the player's saved record and turns it into a JSON string and back using the JsonObject
 * library. The constructor builds a fresh record, including SEASONS_COUNT season objects, the
 * special season and ActionsData. ToJsonString writes each field under its key constant and nests
 * the JSON of ActionsData and of each season. ReadFormJson fills the existing object from such a
 * string, so it depends on the constructor having already created the nested objects. Both
 * directions use the same key constants, so renaming a constant's value means data stored under
 * the old value is no longer found.
 */
using System;
using JsonObject;

/// <summary>
/// The saved player record. Every member is a public field, so callers can pass them by ref, and
/// each is stored under its own name as the JSON key. Times are strings in "yyyy.MM.dd HH:mm:ss";
/// the ones read without an empty check start at DateTime.MinValue, so they always parse.
/// </summary>
public class UserData
{
    /// <summary>
    /// Sets the length of Seasons; nothing grows the array, so a save with more seasons than this
    /// loses the extra ones when read.
    /// </summary>
    public const int SEASONS_COUNT = 53;
    private const string TIME_FORMAT = "yyyy.MM.dd HH:mm:ss";

    public int Coins;
    public int Lives;
    public int LineBonus;
    public int SingleBonus;
    public int MixerBonus;
    public int DayGift;
    public int ExtraMovesGift;
    public float TotalPurchased;

    public bool GiftToken;
    public bool FistActionPurchased;
    public bool IsSpecialSeasonPlayed;
    public bool IsSpecialSeasonCompleted;
    public bool IsSpecialTutorialShowed;
    public bool IsLooseSpecialProgress;
    public bool SpecialLocationExpired;
    public bool IsFreePaywallUsed;
    public bool IsFirstPaywallLostBy;

    public string LiveTime;
    public string Unlimited;
    public string VisitTime;
    public string SpecialActionTime;
    public string CrossPromoTime;
    public string LastSpecialCloseWindowTime;
    public string SpecialSeasonTimeExpire;
    public string LastMovesRequestTime;
    public string MovesFromFriendsTime;

    public SocialNetworkType LastSocialType;
    public string LastSocialUserId;

    /// <summary>
    /// ReadFormJson fills these three in place instead of replacing them, so they must already
    /// exist when it runs; the constructor creates them.
    /// </summary>
    public ActionsData ActionsData;
    public PlayerData.Season[] Seasons;
    public PlayerData.Season SpecialSeason;

    private const string COINS_KEY = "Coins";
    private const string LIVES_KEY = "Lives";
    private const string LINE_BONUS_KEY = "LineBonus";
    private const string SINGLE_BONUS_KEY = "SingleBonus";
    private const string MIXER_BONUS_KEY = "MixerBonus";
    private const string DAY_GIFT_KEY = "DayGift";
    private const string EXTRA_MOVES_GIFT_KEY = "ExtraMovesGift";
    private const string TOTAL_PURCHASED_KEY = "TotalPurchased";
    private const string GIFT_TOKEN_KEY = "GiftToken";
    private const string FIST_ACTION_PURCHASED_KEY = "FistActionPurchased";
    private const string IS_SPECIAL_SEASON_PLAYED_KEY = "IsSpecialSeasonPlayed";
    private const string IS_SPECIAL_SEASON_COMPLETED_KEY = "IsSpecialSeasonCompleted";
    private const string IS_SPECIAL_TUTORIAL_SHOWED_KEY = "IsSpecialTutorialShowed";
    private const string IS_LOOSE_SPECIAL_PROGRESS_KEY = "IsLooseSpecialProgress";
    private const string SPECIAL_LOCATION_EXPIRED_KEY = "SpecialLocationExpired";
    private const string IS_FREE_PAYWALL_USED_KEY = "IsFreePaywallUsed";
    private const string IS_FIRST_PAYWALL_LOST_BY_KEY = "IsFirstPaywallLostBy";
    private const string LIVE_TIME_KEY = "LiveTime";
    private const string UNLIMITED_KEY = "Unlimited";
    private const string VISIT_TIME_KEY = "VisitTime";
    private const string SPECIAL_ACTION_TIME_KEY = "SpecialActionTime";
    private const string CROSS_PROMO_TIME_KEY = "CrossPromoTime";
    private const string LAST_SPECIAL_CLOSE_WINDOW_TIME_KEY = "LastSpecialCloseWindowTime";
    private const string SPECIAL_SEASON_TIME_EXPIRE_KEY = "SpecialSeasonTimeExpire";
    private const string LAST_MOVES_REQUEST_TIME_KEY = "LastMovesRequestTime";
    private const string MOVES_FROM_FRIENDS_TIME_KEY = "MovesFromFriendsTime";
    private const string LAST_SOCIAL_TYPE_KEY = "LastSocialType";
    private const string LAST_SOCIAL_USER_ID_KEY = "LastSocialUserId";
    private const string ACTIONS_DATA_KEY = "ActionsData";
    private const string SEASONS_KEY = "Seasons";
    private const string SPECIAL_SEASON_KEY = "SpecialSeason";

    /// <summary>
    /// A new player has full lives and 3 of each booster. Empty times mean "never" to the code
    /// that checks them.
    /// </summary>
    public UserData()
    {
        // Coins, DayGift, ExtraMovesGift, TotalPurchased and every bool flag are left at their
        // type defaults of zero or false.
        Lives = Constants.MAX_LIVES;
        LineBonus = 3;
        SingleBonus = 3;
        MixerBonus = 3;

        // With the usual Gregorian calendar this string reads 0001.01.01 00:00:00.
        string never = DateTime.MinValue.ToString(TIME_FORMAT);
        // DateTime.Now is local time, so this starting value is local, not UTC.
        LiveTime = DateTime.Now.ToString(TIME_FORMAT);
        Unlimited = string.Empty;
        VisitTime = string.Empty;
        SpecialActionTime = string.Empty;
        CrossPromoTime = string.Empty;
        LastSpecialCloseWindowTime = never;
        SpecialSeasonTimeExpire = never;
        LastMovesRequestTime = never;
        MovesFromFriendsTime = string.Empty;

        LastSocialType = SocialNetworkType.None;
        LastSocialUserId = string.Empty;

        ActionsData = new ActionsData();
        Seasons = new PlayerData.Season[SEASONS_COUNT];
        // Each slot gets its own season object here because ReadFormJson only calls ReadFromJson
        // on the existing slots and never creates new ones.
        for (int i = 0; i < Seasons.Length; i++)
        {
            Seasons[i] = new PlayerData.Season();
        }
        SpecialSeason = new PlayerData.Season();
    }

    /// <summary>
    /// Builds one JSON object with a key for every field, plus nested objects for ActionsData and
    /// each season, and returns its serialized text; ReadFormJson reads the same keys back.
    /// </summary>
    public string ToJsonString()
    {
        JSON json = new JSON();
        json.fields.Add(COINS_KEY, Coins);
        json.fields.Add(LIVES_KEY, Lives);
        json.fields.Add(LINE_BONUS_KEY, LineBonus);
        json.fields.Add(SINGLE_BONUS_KEY, SingleBonus);
        json.fields.Add(MIXER_BONUS_KEY, MixerBonus);
        json.fields.Add(DAY_GIFT_KEY, DayGift);
        json.fields.Add(EXTRA_MOVES_GIFT_KEY, ExtraMovesGift);
        json.fields.Add(TOTAL_PURCHASED_KEY, TotalPurchased);

        json.fields.Add(GIFT_TOKEN_KEY, GiftToken);
        json.fields.Add(FIST_ACTION_PURCHASED_KEY, FistActionPurchased);
        json.fields.Add(IS_SPECIAL_SEASON_PLAYED_KEY, IsSpecialSeasonPlayed);
        json.fields.Add(IS_SPECIAL_SEASON_COMPLETED_KEY, IsSpecialSeasonCompleted);
        json.fields.Add(IS_SPECIAL_TUTORIAL_SHOWED_KEY, IsSpecialTutorialShowed);
        json.fields.Add(IS_LOOSE_SPECIAL_PROGRESS_KEY, IsLooseSpecialProgress);
        json.fields.Add(SPECIAL_LOCATION_EXPIRED_KEY, SpecialLocationExpired);
        json.fields.Add(IS_FREE_PAYWALL_USED_KEY, IsFreePaywallUsed);
        json.fields.Add(IS_FIRST_PAYWALL_LOST_BY_KEY, IsFirstPaywallLostBy);

        json.fields.Add(LIVE_TIME_KEY, LiveTime);
        json.fields.Add(UNLIMITED_KEY, Unlimited);
        json.fields.Add(VISIT_TIME_KEY, VisitTime);
        json.fields.Add(SPECIAL_ACTION_TIME_KEY, SpecialActionTime);
        json.fields.Add(CROSS_PROMO_TIME_KEY, CrossPromoTime);
        json.fields.Add(LAST_SPECIAL_CLOSE_WINDOW_TIME_KEY, LastSpecialCloseWindowTime);
        json.fields.Add(SPECIAL_SEASON_TIME_EXPIRE_KEY, SpecialSeasonTimeExpire);
        json.fields.Add(LAST_MOVES_REQUEST_TIME_KEY, LastMovesRequestTime);
        json.fields.Add(MOVES_FROM_FRIENDS_TIME_KEY, MovesFromFriendsTime);

        // The network type is stored as its integer value, as in SocialData.
        json.fields.Add(LAST_SOCIAL_TYPE_KEY, (int)LastSocialType);
        json.fields.Add(LAST_SOCIAL_USER_ID_KEY, LastSocialUserId);

        json.fields.Add(ACTIONS_DATA_KEY, ActionsData.ToJsonObject());

        // The array is sized from Seasons, so all SEASONS_COUNT seasons are written, including
        // untouched defaults.
        JSON[] seasons = new JSON[Seasons.Length];
        for (int i = 0; i < seasons.Length; i++)
        {
            seasons[i] = Seasons[i].ToJsonObject();
        }
        json.fields.Add(SEASONS_KEY, seasons);
        json.fields.Add(SPECIAL_SEASON_KEY, SpecialSeason.ToJsonObject());

        return json.serialized;
    }

    /// <summary>
    /// Reads into this object in place. Seasons beyond the saved ones keep their defaults.
    /// </summary>
    public void ReadFormJson(string jsonString)
    {
        JSON json = new JSON(jsonString);

        // Every scalar field is assigned from the parsed object whether or not its key is present,
        // so a missing key gives whatever the JSON library returns for it rather than the
        // constructor's default.
        Coins = json.ToInt(COINS_KEY);
        Lives = json.ToInt(LIVES_KEY);
        LineBonus = json.ToInt(LINE_BONUS_KEY);
        SingleBonus = json.ToInt(SINGLE_BONUS_KEY);
        MixerBonus = json.ToInt(MIXER_BONUS_KEY);
        DayGift = json.ToInt(DAY_GIFT_KEY);
        ExtraMovesGift = json.ToInt(EXTRA_MOVES_GIFT_KEY);
        TotalPurchased = json.ToFloat(TOTAL_PURCHASED_KEY);

        GiftToken = json.ToBoolean(GIFT_TOKEN_KEY);
        FistActionPurchased = json.ToBoolean(FIST_ACTION_PURCHASED_KEY);
        IsSpecialSeasonPlayed = json.ToBoolean(IS_SPECIAL_SEASON_PLAYED_KEY);
        IsSpecialSeasonCompleted = json.ToBoolean(IS_SPECIAL_SEASON_COMPLETED_KEY);
        IsSpecialTutorialShowed = json.ToBoolean(IS_SPECIAL_TUTORIAL_SHOWED_KEY);
        IsLooseSpecialProgress = json.ToBoolean(IS_LOOSE_SPECIAL_PROGRESS_KEY);
        SpecialLocationExpired = json.ToBoolean(SPECIAL_LOCATION_EXPIRED_KEY);
        IsFreePaywallUsed = json.ToBoolean(IS_FREE_PAYWALL_USED_KEY);
        IsFirstPaywallLostBy = json.ToBoolean(IS_FIRST_PAYWALL_LOST_BY_KEY);

        LiveTime = json.ToString(LIVE_TIME_KEY);
        Unlimited = json.ToString(UNLIMITED_KEY);
        VisitTime = json.ToString(VISIT_TIME_KEY);
        SpecialActionTime = json.ToString(SPECIAL_ACTION_TIME_KEY);
        CrossPromoTime = json.ToString(CROSS_PROMO_TIME_KEY);
        LastSpecialCloseWindowTime = json.ToString(LAST_SPECIAL_CLOSE_WINDOW_TIME_KEY);
        SpecialSeasonTimeExpire = json.ToString(SPECIAL_SEASON_TIME_EXPIRE_KEY);
        LastMovesRequestTime = json.ToString(LAST_MOVES_REQUEST_TIME_KEY);
        MovesFromFriendsTime = json.ToString(MOVES_FROM_FRIENDS_TIME_KEY);

        // A cast to an enum does not check the value, so any stored integer becomes a
        // SocialNetworkType as it is.
        LastSocialType = (SocialNetworkType)json.ToInt(LAST_SOCIAL_TYPE_KEY);
        LastSocialUserId = json.ToString(LAST_SOCIAL_USER_ID_KEY);

        // ActionsData keeps its identity; only its contents come from the nested object, so
        // references held elsewhere stay valid.
        ActionsData.ReadFromJson(json.ToJSON(ACTIONS_DATA_KEY));

        JSON[] seasons = json.ToArray<JSON>(SEASONS_KEY);
        // The loop stops at the shorter of the two arrays. For example, 40 saved seasons fill
        // slots 0 to 39, and slots 40 to 52 keep whatever they held before the call, which is the
        // defaults only on a freshly constructed object. With 60 saved seasons, only the first 53
        // are read.
        for (int i = 0; i < seasons.Length && i < Seasons.Length; i++)
        {
            Seasons[i].ReadFromJson(seasons[i]);
        }
        // As with ActionsData, the existing SpecialSeason object is filled in place.
        SpecialSeason.ReadFromJson(json.ToJSON(SPECIAL_SEASON_KEY));
    }
}
