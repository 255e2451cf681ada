/*
 * Holds one season and level together with a list of per-user scores, and converts it to and from
 * JsonObject.JSON. The outer object uses lowercase keys and each entry uses capitalized Uid and
 * Score keys. ToJsonObject writes the same keys that ReadFromJson reads, so an object survives a
 * round trip.
 */
using System.Collections.Generic;

public class FriendsBestScore
{
	private const string SEASON_KEY = "season";
	private const string LEVEL_KEY = "level";
	private const string LEVEL_INFO_KEY = "level_info";

	public int Season;
	public int Level;
	public List<FriendsLevelInfo> LevelInfo;

	public FriendsBestScore()
	{
		LevelInfo = new List<FriendsLevelInfo>();
	}

	/// <summary>
	/// Appends parsed entries to LevelInfo without clearing it first, so reading twice into the
	/// same object keeps both sets of entries.
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		Season = jsonObject.ToInt(SEASON_KEY);
		Level = jsonObject.ToInt(LEVEL_KEY);

		JsonObject.JSON[] levelInfoJsons = jsonObject.ToArray<JsonObject.JSON>(LEVEL_INFO_KEY);
		foreach (JsonObject.JSON levelInfoJson in levelInfoJsons)
		{
			FriendsLevelInfo friendsLevelInfo = new FriendsLevelInfo();
			friendsLevelInfo.ReadFromJson(levelInfoJson);

			LevelInfo.Add(friendsLevelInfo);
		}
	}

	public JsonObject.JSON ToJsonObject()
	{
		JsonObject.JSON jsonObject = new JsonObject.JSON();

		jsonObject.fields.Add(SEASON_KEY, Season);
		jsonObject.fields.Add(LEVEL_KEY, Level);

		// Entries keep their list order, and an empty LevelInfo writes an empty array under
		// level_info.
		JsonObject.JSON[] levelInfoJsonContainer = new JsonObject.JSON[LevelInfo.Count];
		for (int index = 0; index < levelInfoJsonContainer.Length; index++)
		{
			levelInfoJsonContainer[index] = LevelInfo[index].ToJsonObject();
		}

		jsonObject.fields.Add(LEVEL_INFO_KEY, levelInfoJsonContainer);

		return jsonObject;
	}
}

public class FriendsLevelInfo
{
	private const string UID_KEY = "Uid";
	private const string SCORE_KEY = "Score";

	public string Uid;
	public int Score;

	public FriendsLevelInfo()
	{
	}

	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		Uid = jsonObject.ToString(UID_KEY);
		Score = jsonObject.ToInt(SCORE_KEY);
	}

	public JsonObject.JSON ToJsonObject()
	{
		JsonObject.JSON jsonObject = new JsonObject.JSON();

		jsonObject.fields.Add(UID_KEY, Uid);
		jsonObject.fields.Add(SCORE_KEY, Score);

		return jsonObject;
	}
}
