using JsonObject;

/// <summary>
/// A Graph API list of people: one FacebookSocialProfile for each element of the "data" array.
/// </summary>
public class FacebookProfileList {
    public FacebookSocialProfile[] data;

    public void ReadFromJson(JSON json) {
        JSON[] array = json.ToArray<JSON>("data");
        data = new FacebookSocialProfile[array.Length];
        for (int i = 0; i < data.Length; i++) {
            data[i] = new FacebookSocialProfile();
            data[i].ReadFromJson(array[i]);
        }
    }
}
