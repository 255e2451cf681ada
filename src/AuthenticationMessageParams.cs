/*
 * Collects the login profile, friend list, access token and device info for authentication/start.
 * The constructor fills in mobile and mobile_platform from the running Unity platform.
 * ToJsonObject writes nine fields: the profile fields, friends, mobile, mobile_platform and
 * access_token.
 */
using System.Collections.Generic;
using JsonObject;

public class AuthenticationMessageParams
{
    public string first_name;
    public List<string> friends;
    public string last_name;
    public string ppid;
    public int sex;
    public string type;

    private const string FIRST_NAME_KEY = "first_name";
    private const string FRIENDS_KEY = "friends";
    private const string LAST_NAME_KEY = "last_name";
    private const string PPID_KEY = "ppid";
    private const string SEX_KEY = "sex";
    private const string TYPE_KEY = "type";
    
    private string env;
    private const string ENV_KEY = "env";
    public bool mobile;
    private const string MOBILE_KEY = "mobile";
    public string mobile_platform;
    private const string MOBILE_PLATFORM_KEY = "mobile_platform";
    public string access_token;
    private const string ACCESS_TOKEN_KEY = "access_token";
    
    public string secret_key;
    private const string SECRET_KEY_KEY = "secret_key";
    public string app_id;
    private const string APP_ID_KEY = "app_id";
    
    public AuthenticationMessageParams()
    {
        friends = new List<string>();
        env = "a";
        // mobile starts as true on every platform, the editor included, and stays so unless a
        // caller changes it.
        mobile = true;
        mobile_platform = string.Empty;
        // Every branch assigns, so the empty default set above is always replaced; e.g. Android
        // sends "android", both editors send "editor", and an unlisted platform such as a desktop
        // player sends its RuntimePlatform enum name.
        switch (UnityEngine.Application.platform)
        {
            case UnityEngine.RuntimePlatform.Android:
                mobile_platform = "android";
                break;
            case UnityEngine.RuntimePlatform.IPhonePlayer:
                mobile_platform = "ios";
                break;
            case UnityEngine.RuntimePlatform.WindowsEditor:
            case UnityEngine.RuntimePlatform.OSXEditor:
                mobile_platform = "editor";
                break;
            case UnityEngine.RuntimePlatform.WP8Player:
                mobile_platform = "windows";
                break;
            default:
                mobile_platform = UnityEngine.Application.platform.ToString();
                break;
        }
    }
    
    public JSON ToJsonObject()
    {
        var result = new JSON();
        
        result.fields.Add(FIRST_NAME_KEY,first_name);
        // friends is created in the constructor, so on an instance whose list was not replaced
        // this sends an array, which is empty if no friends were added.
        result.fields.Add(FRIENDS_KEY,friends.ToArray());
        result.fields.Add(LAST_NAME_KEY,last_name);
        result.fields.Add(PPID_KEY,ppid);
        // sex goes out as a number, not a string.
        result.fields.Add(SEX_KEY,sex);
        result.fields.Add(TYPE_KEY,type);
        result.fields.Add(MOBILE_KEY,mobile);
        result.fields.Add(MOBILE_PLATFORM_KEY,mobile_platform);
        result.fields.Add(ACCESS_TOKEN_KEY,access_token);
        
        return result;
    }
}
