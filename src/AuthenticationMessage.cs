/// <summary>
/// Request for the authentication/start method, set in the constructor; its params object is
/// serialized under the params key, and no session field is sent.
/// </summary>
public class AuthenticationMessage : BaseServerMessage
{
    public AuthenticationMessageParams @params;
    
    public AuthenticationMessage()
    {
        method = "authentication/start";
        @params = new AuthenticationMessageParams();
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var result = base.ToJsonObject();
        
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        
        return result;
    }
}
