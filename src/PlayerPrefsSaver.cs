/*
 * Saves and loads the client's data models in Unity PlayerPrefs, one serialized JSON string per
 * fixed key. Most values pass through Encrypt before storage and Decrypt after reading, but the
 * offer-wall cache and friends best scores are stored as plain JSON. Each Read method starts from
 * a new default object and fills it only when its key exists, so a first run yields defaults;
 * GetFriendsBestScore returns null instead. Write methods call PlayerPrefs.Save right away, while
 * AddFriendsBestScore and the Clean methods only change the in-memory prefs.
 */
using System;
using System.Text;
using JsonObject;
using UnityEngine;

public static class PlayerPrefsSaver
{
    private const string USER_DATA_KEY = "UserData";
    private const string SOCIAL_DATA_KEY = "SocialData";
    private const string USER_OPTIONS_KEY = "OptionsData";
    private const string VIRAL_DATA_KEY = "ViralData";
    private const string LEVELS_TOP_DATA_KEY = "LevelsTopData";
    private const string SOCIAL_DATA_CONTAINER = "SocialDataContrainer";
    private const string ACTIONS_DATA_KEY = "Actions";
    // Format : {seasonIndex, levelIndex}
    private const string FRIENDS_BEST_SCORE_KEY = "FriendsBestScore{0};{1}";
    
    private const string OFFER_WALL_CACHE_DATA = "offer_wall_cache";
    
    /// <summary>
    /// XOR key passed to EncryptOrDecrypt; data written with it can be read back only with the same
    /// value.
    /// </summary>
    private const int SECRET_KEY = 18;

    public static void WriteUserData(UserData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(USER_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    
    public static UserData ReadUserData()
    {
        UserData userData = new UserData();

        if (PlayerPrefs.HasKey(USER_DATA_KEY))
        {
            // Any failure here, such as stored text that is not Base64 or JSON that ReadFormJson
            // rejects, is swallowed, and the caller gets the UserData object as it stands; the
            // other readers let such exceptions propagate.
            try
            {
                userData.ReadFormJson(Decrypt(PlayerPrefs.GetString(USER_DATA_KEY)));                
            }
            catch (Exception)
            {
            }
        }

        return userData;
    }

    public static void WriteSocialData(SocialData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(SOCIAL_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    
    public static SocialData ReadSocialData()
    {
        SocialData socialData = new SocialData();

        if (PlayerPrefs.HasKey(SOCIAL_DATA_KEY))
        {
            // A stored value that is not valid Base64 makes Convert.FromBase64String throw
            // FormatException, which reaches the caller.
            var stringDate = Decrypt(PlayerPrefs.GetString(SOCIAL_DATA_KEY));
            var json = new JSON(stringDate);
            
            socialData.ReadFromJson(json);
        }

        return socialData;
    }

    public static UserOptions ReadUserOptions()
    {
        UserOptions result = new UserOptions();
        if (PlayerPrefs.HasKey(USER_OPTIONS_KEY))
        {
            string jsonString = Decrypt(PlayerPrefs.GetString(USER_OPTIONS_KEY));
            result.ReadFromJson(new JSON(jsonString));
        }
        return result;
    }

    public static void WriteUserOptions(UserOptions options)
    {
        string jsonString = options.ToJsonString();
        PlayerPrefs.SetString(USER_OPTIONS_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    public static void WriteViralData(ViralDataModel.ViralData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(VIRAL_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    public static ViralDataModel.ViralData ReadViralData()
    {
        ViralDataModel.ViralData result = new ViralDataModel.ViralData();
        
        if (PlayerPrefs.HasKey(VIRAL_DATA_KEY))
        {
            // ViralData takes the decrypted string directly rather than a JSON instance.
            result.ReadFromJson(Decrypt(PlayerPrefs.GetString(VIRAL_DATA_KEY)));
        }
        return result;
    }

    public static void WriteSocialDataContainer(SocialDataContainer data)
    {
        string jsonString = data.ToJsonObject().serialized;
        
        PlayerPrefs.SetString(SOCIAL_DATA_CONTAINER, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    
    public static SocialDataContainer ReadSocialDataContainer()
    {
        var result = new SocialDataContainer();

        if (PlayerPrefs.HasKey(SOCIAL_DATA_CONTAINER))
        {
            var stringDate = Decrypt(PlayerPrefs.GetString(SOCIAL_DATA_CONTAINER));
            var json = new JSON(stringDate);
            
            result.ReadFromJson(json);
        }

        return result;
    }
    
    public static void CleanSocialDataContainer()
    {
        PlayerPrefs.DeleteKey(SOCIAL_DATA_CONTAINER);
    }

    public static void WriteOfferWallCacheData(OfferWallCacheData data)
    {
        var jsonString = data.ToJsonObject().serialized;
        
        // Stored without Encrypt, so the read path below parses the string directly and must not
        // call Decrypt.
        PlayerPrefs.SetString(OFFER_WALL_CACHE_DATA, jsonString);
        PlayerPrefs.Save();
    }
    
    public static OfferWallCacheData ReadOfferWallCacheData()
    {
        var result = new OfferWallCacheData();

        if (PlayerPrefs.HasKey(OFFER_WALL_CACHE_DATA))
        {
            var json = new JSON(PlayerPrefs.GetString(OFFER_WALL_CACHE_DATA));
            result.ReadFromJson(json);
        }

        return result;
    }
    
    public static FriendsBestScore GetFriendsBestScore(int seasonIndex,int levelIndex)
    {
        var key = string.Format(FRIENDS_BEST_SCORE_KEY,seasonIndex, levelIndex); 
        
        if (PlayerPrefs.HasKey(key))
        {
            var serializedStringData = PlayerPrefs.GetString(key);
                
            var res = new FriendsBestScore();
            res.ReadFromJson(new JSON(serializedStringData));
            
            return res;
        }
        else
        {
            // null, not a default object, tells the caller that no friends scores are cached for
            // this season and level.
            return null;
        }
    }
    
    public static void AddFriendsBestScore(FriendsBestScore data,int seasonIndex,int levelIndex)
    {
        var key = string.Format(FRIENDS_BEST_SCORE_KEY,seasonIndex, levelIndex);
       
        // There is no PlayerPrefs.Save here; the value stays in memory until something else saves
        // the prefs.
        PlayerPrefs.SetString(key, data.ToJsonObject().serialized);
    }
    
    public static void CleanFriendsBestScore()
    {
        // Deletes every key for seasons 0 to MAX_SEASON_COUNT - 1 and levels 0 to
        // MAX_LEVEL_IN_SEASON - 1; entries stored under indexes outside these ranges remain.
        for (int i = 0; i < Constants.MAX_SEASON_COUNT; i++)
        {
            for(int j = 0; j < Constants.MAX_LEVEL_IN_SEASON; j++)
            {
                string key = string.Format(FRIENDS_BEST_SCORE_KEY,i, j);
                PlayerPrefs.DeleteKey(key);
            }
        }
    }
    
    public static void WriteActionsData(OffersData data)
    {
        var jsonString = data.ToJsonObject().serialized;
       
        PlayerPrefs.SetString(ACTIONS_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    
    public static OffersData ReadActionsData()
    {
        var result = new OffersData();

        if (PlayerPrefs.HasKey(ACTIONS_DATA_KEY))
        {
            var stringDate = Decrypt(PlayerPrefs.GetString(ACTIONS_DATA_KEY));
            var json = new JSON(stringDate);
            result.ReadFromJson(json);
        }

        return result;
    }
    
    /// <summary>
    /// The order matters: XOR the characters first, then UTF-8 encode and Base64, so the stored
    /// string is plain ASCII; Decrypt undoes the same steps in reverse.
    /// </summary>
    private static string Encrypt(string input, int secretKey = SECRET_KEY)
    {
        string encrypted = EncryptOrDecrypt(input, secretKey);
        string result = Convert.ToBase64String(Encoding.UTF8.GetBytes(encrypted));
        return result;
    }

    private static string Decrypt(string input, int secretKey = SECRET_KEY)
    {
        string fromBase64 = Encoding.UTF8.GetString(Convert.FromBase64String(input));
        string result = EncryptOrDecrypt(fromBase64, secretKey);
        return result;
    }

    /// <summary>
    /// Applying XOR with the same key twice gives back the input, so this routine both encrypts and
    /// decrypts; e.g. 'a' (0x61) XOR 18 (0x12) gives 's' (0x73), and 's' XOR 18 gives 'a' again.
    /// The output length always equals the input length.
    /// </summary>
    private static string EncryptOrDecrypt(string text, int key)
    {
        StringBuilder inSb = new StringBuilder(text);
        StringBuilder outSb = new StringBuilder(text.Length);
        char c;
        for (int i = 0; i < text.Length; i++)
        {
            c = inSb[i];
            c = (char)(Convert.ToUInt16(c) ^ key );
            outSb.Append(c);
        }
        return outSb.ToString();
    }
}
