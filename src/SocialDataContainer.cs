/*
 * Holds the app friends as SocialProfile entries and converts the list to and from JSON under
 * app_friends.
 */
using System.Collections.Generic;

public class SocialDataContainer
{
	private const string APP_FRIENDS = "app_friends";

	public List<SocialProfile> AppFriends;

	public SocialDataContainer()
	{
		AppFriends = new List<SocialProfile>();
	}

	public JsonObject.JSON ToJsonObject()
	{
		JsonObject.JSON json = new JsonObject.JSON();

		JsonObject.JSON[] json_friendsArray = new JsonObject.JSON[AppFriends.Count];
		for (int i = 0; i < json_friendsArray.Length; i++)
		{
			json_friendsArray[i] = AppFriends[i].ToJsonObject();
		}

		json.fields.Add(APP_FRIENDS, json_friendsArray);
		return json;
	}

	/// <summary>
	/// Appends to AppFriends without clearing it, so a second read adds the newly parsed friends
	/// after the existing ones.
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		JsonObject.JSON[] friendsArray = jsonObject.ToArray<JsonObject.JSON>(APP_FRIENDS);

		for (int i = 0; i < friendsArray.Length; i++)
		{
			SocialProfile friend = new SocialProfile();
			friend.ReadFromJson(friendsArray[i]);

			AppFriends.Add(friend);
		}
	}
}
