/*
 * Holds a banner's format code and size read from JSON, and maps the code to one of two banner
 * sizes.
 */
using UnityEngine;

public class OfferWallBannerFormat
{
    public enum Size
    {
        Big510,

        Small250
    }

    const string BIG_BANNER = "mobile-offerwall-510";
    const string SMALL_BANNER = "mobile-offerwall-250";

    public string Code;
    public int Width;
    public int Height;

    public void ReadFromJson(JsonObject.JSON json)
    {
        Code = json.ToString("Code");
        Width = json.ToInt("Width");
        Height = json.ToInt("Height");
    }

    public Size GetBannerType()
    {
        switch (Code)
        {
            case BIG_BANNER:
                return Size.Big510;
            case SMALL_BANNER:
                return Size.Small250;
            // Any other code, including null, logs an error and is treated as the big banner.
            default:
                Debug.LogError("cannot parse format code");
                return Size.Big510;
        }
    }
}
