/*
 * Root of the outgoing requests. ToJsonObject writes method and ppid. Subclasses override it, call
 * base first and then append their own fields before ToJsonString serializes the result.
 */
using JsonObject;

public class BaseServerMessage
{
    public string method;
    public string ppid;

    protected const string METHOD_KEY = "method";
    protected const string PARAMS_KEY = "params";
    private const string PPID_KEY = "ppid";

    public BaseServerMessage()
    {
    }

    protected virtual JSON ToJsonObject()
    {
        var result = new JSON();
        
        result.fields.Add(METHOD_KEY,method);
        result.fields.Add(PPID_KEY,ppid);
        
        return result;
    }

    public virtual string ToJsonString()
    {
        return this.ToJsonObject().serialized;
    }
}
