/// <summary>
/// Unauthorized request for friends/get_best_friends that carries only level and season; unlike the
/// best score request, it sends no session and no get_all flag.
/// </summary>
public class FriendsServerMessage : BaseServerMessage
{
    public FriendMessageParams @params;
    
    public FriendsServerMessage()
    {
        method = "friends/get_best_friends";
        @params = new FriendMessageParams();
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var result = base.ToJsonObject();
        
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        
        return result;
    }
}
