using JsonObject;

/// <summary>
/// A social network user: the player or a friend. Sex is 0 when unknown, 1 for female and 2 for
/// male. Saved in the friends cache under the keys below.
/// </summary>
public class SocialProfile
{
	public string Uid;
	public string Name;
	public string FirstName;
	public string LastName;
	public string PictureUrl;
	public string City;
	public string Country;
	public int Sex;
	public int Age;

	const string KEY_UID = "uid";
	const string KEY_NAME = "name";
	const string KEY_FIRST_NAME = "first_name";
	const string KEY_LAST_NAME = "last_name";
	const string KEY_PICTURE_URL = "picture_url";
	const string KEY_CITY = "city";
	const string KEY_COUNTRY = "country";
	const string KEY_SEX = "sex";
	const string KEY_AGE = "age";

	public void ReadFromJson(JSON json)
	{
		Uid = json.ToString(KEY_UID);
		Name = json.ToString(KEY_NAME);
		FirstName = json.ToString(KEY_FIRST_NAME);
		LastName = json.ToString(KEY_LAST_NAME);
		PictureUrl = json.ToString(KEY_PICTURE_URL);
		City = json.ToString(KEY_CITY);
		Country = json.ToString(KEY_COUNTRY);
		Sex = json.ToInt(KEY_SEX);
		Age = json.ToInt(KEY_AGE);
	}

	public JSON ToJsonObject()
	{
		JSON json = new JSON();
		json.fields.Add(KEY_UID, Uid);
		json.fields.Add(KEY_NAME, Name);
		json.fields.Add(KEY_FIRST_NAME, FirstName);
		json.fields.Add(KEY_LAST_NAME, LastName);
		json.fields.Add(KEY_PICTURE_URL, PictureUrl);
		json.fields.Add(KEY_CITY, City);
		json.fields.Add(KEY_COUNTRY, Country);
		json.fields.Add(KEY_SEX, Sex);
		json.fields.Add(KEY_AGE, Age);
		return json;
	}
}
