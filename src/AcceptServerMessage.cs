/// <summary>
/// Authorized request carrying a category, ppid, type and friends list; serialization adds these
/// under the params key, after the method, ppid and session fields written by the base classes.
/// </summary>
public class AcceptServerMessage : AuthorizedMessage
{
    public AcceptServerMessageParams @params;
    
    public const string REQUEST_ACCEPT = "user_events/request_accept";
    public const string RESPONSE_ACCEPT = "user_events/response_accept";
    
    public AcceptServerMessage()
    {
        @params = new AcceptServerMessageParams();
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var json = base.ToJsonObject();
        json.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return json;
    }
}
