/// <summary>
/// Holds one cached banner's ID, expiry string and path, read from and written to JSON under the
/// keys id, expiration_day and path.
/// </summary>
public class OfferWallCacheItem
{
    public int ID;
    public string ExpirationDate;
    public string Path;

    const string ID_KEY = "id";
    const string EXPIRATION_DAY_KEY = "expiration_day";
    const string PATH_KEY = "path";

    public void ReadFromJson(JsonObject.JSON json)
    {
        ID = json.ToInt(ID_KEY);
        ExpirationDate = json.ToString(EXPIRATION_DAY_KEY);
        Path = json.ToString(PATH_KEY);
    }

    public JsonObject.JSON ToJsonObject()
    {
        var json = new JsonObject.JSON();
        json.fields.Add(ID_KEY, ID);
        json.fields.Add(EXPIRATION_DAY_KEY, ExpirationDate);
        json.fields.Add(PATH_KEY, Path);
        return json;
    }
}
