/*
 * Authorized request for friends/get_best_friends; PrepareMessage copies the request data before
 * ToJsonString nests the params under the params key.
 */
using ServerDataModel;

public class BestScoreMessage : AuthorizedMessage
{
    public BestScoreMessageParams @params;
    
    public BestScoreMessage()
    {
        method = "friends/get_best_friends";
        @params = new BestScoreMessageParams();
    }

    protected override JsonObject.JSON ToJsonObject()
    {
        var result = base.ToJsonObject();
        
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        
        return result;
    }

    /// <summary>
    /// Only level and season are copied; params ppid and type keep whatever the caller set.
    /// </summary>
    public void PrepareMessage(BestScoreRequestData data)
    {
        @params.level = data.level;
        @params.season = data.season;
    }
}
