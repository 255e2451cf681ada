/// <summary>
/// Holds one cross-promo banner parsed from a JSON object. The constructor creates the nested
/// display and format objects, then ReadFromJson fills them along with the flat fields. CompareTo
/// orders banners by descending Weight.
/// </summary>
public class CrossPromoBannerInfo : System.IComparable
{
    public int ID;
    public OfferWallBannerDisplayInfo DisplayInfo;
    public OfferWallBannerFormat Format;
    public int Weight;
    public int Application;
    public string ApplicationPlatform;
    public string ProjectSlug;
    public int ProjectId;
    public string Url;
    public bool StatsSendShow;
    public string CustomSchemeUrl;

    public CrossPromoBannerInfo(JsonObject.JSON json, string pictureCdn)
    {
        // The nested objects must exist before ReadFromJson runs, because it calls their own
        // ReadFromJson methods.
        DisplayInfo = new OfferWallBannerDisplayInfo();
        Format = new OfferWallBannerFormat();
        ReadFromJson(json, pictureCdn);
    }

    void ReadFromJson(JsonObject.JSON json, string pictureCdn)
    {
        ID = json.ToInt("ID");
        DisplayInfo.ReadFromJson(json.ToJSON("DisplayInfo"), pictureCdn);
        Format.ReadFromJson(json.ToJSON("Format"));
        Weight = json.ToInt("Weight");
        Application = json.ToInt("Application");
        ApplicationPlatform = json.ToString("ApplicationPlatform");
        ProjectSlug = json.ToString("ProjectSlug");
        ProjectId = json.ToInt("ProjectId");
        Url = json.ToString("Url");
        StatsSendShow = json.ToBoolean("StatsSendShow");
        CustomSchemeUrl = json.ToString("CustomSchemeUrl");
    }

    public int CompareTo(object obj)
    {
        var otherInfo = obj as CrossPromoBannerInfo;
        if (otherInfo != null)
        {
            // Negated so heavier banners sort first: Weight 10 against 3 gives 10.CompareTo(3) =
            // 1, which is returned as -1. Any object that is not a CrossPromoBannerInfo compares
            // as equal.
            return -Weight.CompareTo(otherInfo.Weight);
        }
        return 0;
    }
}
