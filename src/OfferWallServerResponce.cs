/*
 * Parses the offer-wall server reply into client info and a list of banners.
 */
using System.Collections.Generic;

public class OfferWallServerResponce
{
    public CrossPromoClientInfo ClientInfo;
    public List<CrossPromoBannerInfo> Banners;

    public OfferWallServerResponce(JsonObject.JSON json)
    {
        ClientInfo = new CrossPromoClientInfo(json.ToJSON("ClientInfo"));
        Banners = new List<CrossPromoBannerInfo>();
        var bannerJsons = json.ToArray<JsonObject.JSON>("Banners");
        foreach (var bannerJson in bannerJsons)
        {
            // ClientInfo is parsed first because each banner needs its CDNBaseUrl to build the
            // picture address.
            var info = new CrossPromoBannerInfo(bannerJson, ClientInfo.CDNBaseUrl);
            Banners.Add(info);
        }
    }
}
