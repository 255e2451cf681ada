using JsonObject;

/// <summary>
/// A users.get answer: one VKPerson for each element of the "response" array.
/// </summary>
public class VKPesonResponce
{
	public VKPerson[] response;

	public void ReadFromJson(JSON jsonObject)
	{
		JSON[] array = jsonObject.ToArray<JSON>("response");
		response = new VKPerson[array.Length];
		for (int i = 0; i < response.Length; i++)
		{
			response[i] = new VKPerson();
			response[i].ReadFromJson(array[i]);
		}
	}
}

/// <summary>
/// A VK user. VK's sex values (1 female, 2 male, 0 unknown) are the ones SocialProfile uses.
/// </summary>
public class VKPerson : SocialProfile
{
	public long uid;

	public string photo_medium;

	/// <summary>
	/// Calls without an API version name the id "uid", calls with version 5 or later name it "id".
	/// </summary>
	public new void ReadFromJson(JSON jsonObject)
	{
		uid = jsonObject.ToLong("uid");
		if (uid == 0)
		{
			uid = jsonObject.ToLong("id");
		}
		photo_medium = jsonObject.ToString("photo_medium");
		Uid = uid.ToString();
		FirstName = jsonObject.ToString("first_name");
		LastName = jsonObject.ToString("last_name");
		Name = FirstName + " " + LastName;
		PictureUrl = photo_medium;
		Sex = jsonObject.ToInt("sex");
	}
}

/// <summary>
/// A friends.get answer: the friends' ids.
/// </summary>
public class VKIdsResponce
{
	public long[] response;

	/// <summary>
	/// Before API version 5 "response" is the id array; from version 5 on it is an object whose
	/// "items" holds the ids.
	/// </summary>
	public void ReadFormJson(JSON jsonObject)
	{
		response = jsonObject.ToArray<long>("response");
		if (response.Length == 0)
		{
			response = jsonObject.ToJSON("response").ToArray<long>("items");
		}
	}
}
