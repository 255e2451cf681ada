/*
 * Builds and sends cross-promotion show and click events. One of the Initialize overloads must run
 * first, because every send reads both the client info and the banner info. Each event is a
 * dictionary of fixed app fields, client and campaign ids and banner details. When a social
 * profile exists, the user's country, city, age and gender are added. The dictionary is serialized
 * to JSON and passed to EventTracker.
 */
using System.Collections.Generic;
using JsonObject;
using UnityEngine;
using Zenject;

public class CrossPromoAnalyticsController
{       
    private readonly IIntegrationController _integrationController;
    private CrossPromoClientInfo _clientInfo;
    private CrossPromoBannerInfo _bannerInfo;

    public CrossPromoAnalyticsController(IIntegrationController integrationController)
    {            
        _integrationController = integrationController;
    }

    public void Initialize(JSON clientInfoJson, JSON bannerInfoJson)
    {
        _clientInfo = new CrossPromoClientInfo(clientInfoJson);
        // The client info is built first because the banner info needs the client's CDN base URL.
        _bannerInfo = new CrossPromoBannerInfo(bannerInfoJson, _clientInfo.CDNBaseUrl);
    }

    public void Initialize(CrossPromoClientInfo clientInfo, CrossPromoBannerInfo bannerInfo)
    {
        _clientInfo = clientInfo;
        _bannerInfo = bannerInfo;
    }

    public void SendClickEvent()
    {      
        SendEvent(GetEventJson("click"));
    }

    public void SendShowEvent()
    {           
        SendEvent(GetEventJson("show"));
    }

    private void SendEvent(string jsonString)
    {
        EventTracker.Instance.Send(jsonString);
        Debug.Log("[Cross promo analytics] Event " + _clientInfo.ProjectSlug + " sended");
    }

    private string GetEventJson(string event_name)
    {            
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("app", "crosspromo");
        dict.Add("client_ads_version", "U.1.0");
        dict.Add("event", event_name);
        dict.Add("client_space_id", _clientInfo.Id);
        dict.Add("client_project", _clientInfo.ProjectId);
        dict.Add("client_project_id", _clientInfo.ProjectSlug);
        dict.Add("client_platform", _clientInfo.PlatformCode);
        dict.Add("space_type", _clientInfo.SpaceTypeCode);
        dict.Add("campaign_id", _clientInfo.CampaignId);
        dict.Add("campaign", _clientInfo.CampaignSlug);
        dict.Add("ad_project", _bannerInfo.ProjectSlug);
        dict.Add("ad_project_id", _bannerInfo.ProjectId);
        dict.Add("ad_platform", _bannerInfo.ApplicationPlatform);
        dict.Add("banner_id", _bannerInfo.ID);
        dict.Add("format_code", _bannerInfo.Format.Code);

        // Without a profile, the user fields are left out entirely rather than sent empty.
        SocialProfile profile = _integrationController.GetUserProfile();
        if(profile != null)
        {
            dict.Add("user_country_app", profile.Country);
            dict.Add("user_city_app", profile.City);                
            dict.Add("user_age_app", profile.Age);

            // Sex code 0 maps to "z", 1 to "f" and 2 to "m". Any other value adds no gender key.
            switch(profile.Sex)
            {
                case 0:
                    dict.Add("user_gender_app", "z");
                    break;
                case 1:
                    dict.Add("user_gender_app", "f");
                    break;
                case 2:
                    dict.Add("user_gender_app", "m");
                    break;
            }
        }

        JSON jsonObject = new JSON();
        jsonObject.fields = dict;
        return jsonObject.serialized;
    }        
}
