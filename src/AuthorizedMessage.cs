/// <summary>
/// Adds the numeric session id to the base method and ppid fields, so every request derived from
/// this class is sent with a session.
/// </summary>
public class AuthorizedMessage : BaseServerMessage
{
    public long session;

    private const string SESSION_KEY = "session";

    public AuthorizedMessage()
    {
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var result = base.ToJsonObject();
        
        result.fields.Add(SESSION_KEY,session);
        
        return result;
    }
}
