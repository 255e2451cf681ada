/// <summary>
/// Reads a banner's picture path and builds its remote address as "http:" + CDN base + path, joined
/// as is.
/// </summary>
public class OfferWallBannerDisplayInfo
{
    public string path;
    public string remotePath;

    const string PROTOCOL = "http:";

    public void ReadFromJson(JsonObject.JSON json, string picutreCdn)
    {
        path = json.ToString("path");
        remotePath = PROTOCOL + picutreCdn + path;
    }
}
