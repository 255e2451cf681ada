/*
 * Reads the get_life count from a posts JSON object into an int field.
 */
using JsonObject;

public class PostsData
{
    public int get_life;

    private const string GET_LIFE = "get_life";

    public PostsData()
    {
    }

    public void ReadFromJson(JSON jsonObject)
    {
        get_life = jsonObject.ToInt(GET_LIFE);
    }
}
