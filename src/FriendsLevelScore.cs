/*
 * Models a level's friend leaderboard: a season and level plus a list of FriendProgress entries,
 * each with a level, a score and a SocialProfile. Both classes convert to and from JsonObject.JSON
 * with capitalized keys and nest each profile's own JSON inside its entry. GetMiniTopPersonData
 * turns the loaded friends into MiniTopPersonData items.
 */
using System.Collections.Generic;

public class FriendProgress
{
    private const string PROFILE_KEY = "profile";
    private const string LEVEL_KEY = "Level";
    private const string SCORE_KEY = "Score";

    public SocialProfile profile;
    public int Level;
    public int Score;

    public FriendProgress() { }

    public JsonObject.JSON ToJsonObject()
    {
        JsonObject.JSON jsonObject = new JsonObject.JSON();
        jsonObject.fields.Add(LEVEL_KEY, Level);
        jsonObject.fields.Add(SCORE_KEY, Score);
        // A null profile is left out of the output, but ReadFromJson always creates a
        // SocialProfile and reads whatever is stored under profile.
        if (profile != null)
            jsonObject.fields.Add(PROFILE_KEY, profile.ToJsonObject());
        return jsonObject;
    }

    public void ReadFromJson(JsonObject.JSON jsonObject)
    {
        Level = jsonObject.ToInt(LEVEL_KEY);
        Score = jsonObject.ToInt(SCORE_KEY);
        profile = new SocialProfile();
        profile.ReadFromJson(jsonObject.ToJSON(PROFILE_KEY));
    }
}

public class FriendsLevelScore
{
	private const string SEASON_KEY = "Season";
	private const string LEVEL_KEY = "Level";
	private const string FRIENDS_KEY = "Friends";

	public int Season;
	public int Level;

	/// <summary>
	/// Null until ReadFromJson runs or the caller assigns it, and ToJsonObject and
	/// GetMiniTopPersonData dereference it directly.
	/// </summary>
	public List<FriendProgress> Friends;

	public FriendsLevelScore() { }

	public JsonObject.JSON ToJsonObject()
	{
		JsonObject.JSON result = new JsonObject.JSON();

		result.fields.Add(SEASON_KEY, Season);
		result.fields.Add(LEVEL_KEY, Level);

		JsonObject.JSON[] friendsArray = new JsonObject.JSON[Friends.Count];

		for (int i = 0; i < friendsArray.Length; i++)
		{
			friendsArray[i] = Friends[i].ToJsonObject();
		}

		result.fields.Add(FRIENDS_KEY, friendsArray);

		return result;
	}

	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		Season = jsonObject.ToInt(SEASON_KEY);
		Level = jsonObject.ToInt(LEVEL_KEY);

		JsonObject.JSON[] friendsArray = jsonObject.ToArray<JsonObject.JSON>(FRIENDS_KEY);

		// Replaces any earlier list, so repeated reads do not pile up entries.
		Friends = new List<FriendProgress>();

		for (int i = 0; i < friendsArray.Length; i++)
		{
			FriendProgress friendProgress = new FriendProgress();
			friendProgress.ReadFromJson(friendsArray[i]);

			Friends.Add(friendProgress);
		}
	}

	public List<MiniTopPersonData> GetMiniTopPersonData()
	{
		List<MiniTopPersonData> result = new List<MiniTopPersonData>();
		foreach (FriendProgress friendProgress in Friends)
		{
			// Null entries are skipped, so the result can be shorter than Friends.
			if (friendProgress != null)
			{
				MiniTopPersonData data = new MiniTopPersonData();
				data.InitWithFriendProgress(friendProgress);
				result.Add(data);
			}
		}

		return result;
	}
}
