/// <summary>
/// Carries a user id with a season and a level, written to and read from JsonObject.JSON under the
/// lowercase keys id, season and level.
/// </summary>
public class FriendsProgress
{
	private const string ID_KEY = "id";
	private const string SEASON_KEY = "season";
	private const string LEVEL_KEY = "level";

	public string Id;
	public int season;
	public int level;

	public FriendsProgress()
	{
	}

	public JsonObject.JSON ToJsonObject()
	{
		JsonObject.JSON jsonObject = new JsonObject.JSON();

		jsonObject.fields.Add(ID_KEY, Id);
		jsonObject.fields.Add(SEASON_KEY, season);
		jsonObject.fields.Add(LEVEL_KEY, level);

		return jsonObject;
	}

	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		Id = jsonObject.ToString(ID_KEY);
		season = jsonObject.ToInt(SEASON_KEY);
		level = jsonObject.ToInt(LEVEL_KEY);
	}
}
