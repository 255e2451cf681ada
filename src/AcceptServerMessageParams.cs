/*
 * Holds the params of an accept request and turns them into a flat JSON object with category,
 * ppid, type and friends keys; the owning message nests that object under its params key.
 */
using System.Collections.Generic;
using JsonObject;

public class AcceptServerMessageParams
{
    public List<string> friends;
    public string category;
    public string ppid;
    public string type;

    private const string CATEGORY_KEY = "category";
    private const string PPID_KEY = "ppid";
    private const string TYPE_KEY = "type";
    private const string FRIENDS_KEY = "friends";
    public const string GET_COINS = "get_coins";
    public const string GET_BOOSTERS = "get_boosters";
    public const string GET_KEYS = "get_keys";
    public const string GET_LIFE = "get_life";
    public const string LIFE_GIFT = "life_gift";
    public const string INVITED_FRIENDS = "invited_friends";

    public AcceptServerMessageParams()
    {
        // Created here so ToJsonObject can call ToArray on a fresh instance; an empty list goes
        // out as an empty array.
        friends = new List<string>();
    }
    
    public JSON ToJsonObject()
    {
        var result = new JSON();
        
        result.fields.Add(CATEGORY_KEY,category);
        result.fields.Add(PPID_KEY,ppid);
        result.fields.Add(TYPE_KEY,type);
        result.fields.Add(FRIENDS_KEY,friends.ToArray());
        
        return result;
    }
}
