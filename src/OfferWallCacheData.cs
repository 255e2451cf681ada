/*
 * Keeps a list of cached offer-wall banners, each with an ID, an expiry and a path, and converts
 * the list to and from JSON under the "items" key. Banners are looked up by ID. Expired ones are
 * collected by comparing stored expiry strings with a given time. Reporting a loaded banner either
 * refreshes its expiry or adds a new entry.
 */
using System.Collections.Generic;
using System;

public class OfferWallCacheData
{
    string _cacheBannerPath;

    public List<OfferWallCacheItem> Items;

    public OfferWallCacheData()
    {
        Items = new List<OfferWallCacheItem>();
    }

    const string ITEMS = "items";

    /// <summary>
    /// Appends to Items without clearing it, so reading into a filled object duplicates entries.
    /// </summary>
    public void ReadFromJson(JsonObject.JSON json)
    {
        var itemsJson = json.ToArray<JsonObject.JSON>(ITEMS);
        foreach (var itemJson in itemsJson)
        {
            var item = new OfferWallCacheItem();
            item.ReadFromJson(itemJson);
            Items.Add(item);   
        }
    }

    public JsonObject.JSON ToJsonObject()
    {
        var json = new JsonObject.JSON();
        var itemJsons = new List<JsonObject.JSON>();
        foreach (var item in Items)
        {
            itemJsons.Add(item.ToJsonObject());
        }
        json.fields.Add(ITEMS, itemJsons.ToArray());
        return json;
    }

    public bool IsBannerCached(CrossPromoBannerInfo info)
    {
        foreach (var item in Items)
        {
            if (item.ID == info.ID)
            {
                return true;
            }
        }
        return false;
    }

    public List<OfferWallCacheItem> GetExpiredBanners(DateTime toTime)
    {
        var ret = new List<OfferWallCacheItem>();
        foreach (var item in Items)
        {
            DateTime itemDate;
            // Expiry strings that DateTime.TryParse cannot read under the current culture are
            // never reported as expired.
            if (DateTime.TryParse(item.ExpirationDate, out itemDate))
            {
                if (toTime > itemDate)
                {
                    ret.Add(item);
                }
            }
        }
        return ret;
    }

    public void ReportBannerLoaded(int bannerId, DateTime expirationDate, string path)
    {
        var replaced = false;
        foreach (var item in Items)
        {
            // Every entry with this ID gets the new expiry. Its Path is kept, and the path
            // argument is used only for a new entry.
            if (item.ID == bannerId)
            {
                item.ExpirationDate = expirationDate.ToString("yyyy.MM.dd HH:mm:ss");
                replaced = true;
            }
        }

        if (!replaced)
        {
            var addItem = new OfferWallCacheItem();
            addItem.ExpirationDate = expirationDate.ToString("yyyy.MM.dd HH:mm:ss");
            addItem.ID = bannerId;
            addItem.Path = path;
            Items.Add(addItem);
        }
    }
}
