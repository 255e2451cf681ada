/// <summary>
/// Authorized user_events/post request. The message type passed to the constructor goes to the
/// params object, where it picks the JSON key used for the list of strings.
/// </summary>
public class PostServerMessage : AuthorizedMessage
{
    public const string GET_LIFE = "get_life";
    public const string GET_KEYS = "get_keys";
    public const string LIFE_GIFT = "life_gift";
    
    public PostServerMessageParams @params;
    public const string RESPONSE_ACCEPT_LIFE_GIFT = "user_events/gift_life_friends_today";
    
    public PostServerMessage(PostMessageType messageType)
    {
        method = "user_events/post";
        @params = new PostServerMessageParams(messageType);
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var json = base.ToJsonObject();
        json.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return json;
    }
}
