/// <summary>
/// Holds the client section of an offer-wall server reply, copied field by field from a JSON object
/// in the constructor. OfferWallServerResponce passes CDNBaseUrl to every banner as the base for
/// its picture address.
/// </summary>
public class CrossPromoClientInfo
{
    public int Id;
    public string ProjectSlug;
    public int ProjectId;
    public string PlatformCode;
    public string SpaceTypeCode;
    public string CampaignSlug;
    public int CampaignId;
    public string CDNBaseUrl; //pictureCdn


    public CrossPromoClientInfo(JsonObject.JSON json)
    {
        ReadFromJson(json);
    }

    void ReadFromJson(JsonObject.JSON json)
    {
        Id = json.ToInt("Id");
        ProjectSlug = json.ToString("ProjectSlug");
        ProjectId = json.ToInt("ProjectId");
        PlatformCode = json.ToString("PlatformCode");
        SpaceTypeCode = json.ToString("SpaceTypeCode");
        CampaignSlug = json.ToString("CampaignSlug");
        CampaignId = json.ToInt("CampaignId");
        CDNBaseUrl = json.ToString("CDNBaseUrl");
    }
}
