/*
 * Holds the signed-in social network account and converts it to and from JSON under fixed keys,
 * storing the network type as its integer value. Clear resets the type to None and empties the
 * user id and token, but it leaves the name and picture untouched.
 */
using JsonObject;

public class SocialData
{
	public SocialNetworkType Type;
	public string UserId;
	public string UserName;
	public string UserPic;
	public string AccessToken;

	const string KEY_TYPE = "Type";
	const string KEY_USER_ID = "UserId";
	const string KEY_USER_NAME = "UserName";
	const string KEY_USER_PIC = "UserPic";
	const string KEY_ACCESS_TOKEN = "AccessToken";

	public void ReadFromJson(JSON json)
	{
		Type = (SocialNetworkType)json.ToInt(KEY_TYPE);
		UserId = json.ToString(KEY_USER_ID);
		UserName = json.ToString(KEY_USER_NAME);
		UserPic = json.ToString(KEY_USER_PIC);
		AccessToken = json.ToString(KEY_ACCESS_TOKEN);
	}

	public string ToJsonString()
	{
		JSON json = new JSON();
		json.fields.Add(KEY_TYPE, (int)Type);
		json.fields.Add(KEY_USER_ID, UserId);
		json.fields.Add(KEY_USER_NAME, UserName);
		json.fields.Add(KEY_USER_PIC, UserPic);
		json.fields.Add(KEY_ACCESS_TOKEN, AccessToken);
		return json.serialized;
	}

	public void Clear()
	{
		Type = SocialNetworkType.None;
		UserId = string.Empty;
		AccessToken = string.Empty;
	}
}
