/*
 * Authorized player/sync request whose params is a level container; its completed levels and
 * opened bags are sent under params.
 */
using ServerDataModel;

public class SyncMessage : AuthorizedMessage
{
    public ServerDataModel.BaseLevelsContainer @params;
    
    public SyncMessage()
    {
        method = "player/sync";
        @params = new BaseLevelsContainer();
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var json = base.ToJsonObject();
        json.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return json;
    }
}
