/*
 * Holds a level and season index and writes them as a two-field JSON object, which the friends
 * request nests under params.
 */
using JsonObject;

public class FriendMessageParams
{
    private const string LEVEL_KEY = "level";
    private const string SEASON_KEY = "season";

    public int level;
    public int season;

    public FriendMessageParams()
    {
    }

    public JSON ToJsonObject()
    {
        var result = new JSON();

        result.fields.Add(LEVEL_KEY, level);
        result.fields.Add(SEASON_KEY, season);
        
        return result;
    }
}
