/*
 * Params for the best score request: level, season, ppid and type go out under keys of the same
 * names.
 */
using JsonObject;

public class BestScoreMessageParams
{
    public int level;
    public int season;
    public string ppid;
    public string type;
    
    private const string LEVEL_KEY = "level";
    private const string SEASON_KEY = "season";
    private const string PPID_KEY = "ppid";
    private const string TYPE_KEY = "type";
    private const string GET_ALL_KEY = "get_all";
    
    public JSON ToJsonObject()
    {
        var result = new JSON();
        
        result.fields.Add(LEVEL_KEY,level);
        result.fields.Add(SEASON_KEY,season);
        result.fields.Add(PPID_KEY,ppid);
        result.fields.Add(TYPE_KEY,type);
        // get_all is always sent as true; no field controls it.
        result.fields.Add(GET_ALL_KEY,true);
        
        return result;
    }
}
