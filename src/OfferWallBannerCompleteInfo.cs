/*
 * Pairs a banner's data with its loaded sprite and orders wider banners first, then heavier ones.
 */
using System;

public class OfferWallBannerCompleteInfo : IComparable
{
    public CrossPromoBannerInfo BannerInfo;
    public tk2dSprite Sprite;

    public OfferWallBannerCompleteInfo(CrossPromoBannerInfo bannerInfo, tk2dSprite sprite)
    {
        BannerInfo = bannerInfo;
        Sprite = sprite;
    }

    public int CompareTo(object obj)
    {
        var otherInfo = obj as OfferWallBannerCompleteInfo;
        if (otherInfo != null)
        {
            // Equal widths fall back to Weight. Otherwise width decides: 250 against 510 gives 510
            // - 250 = 260, so the 250 banner sorts later.
            if (BannerInfo.Format.Width == otherInfo.BannerInfo.Format.Width)
            {
                return otherInfo.BannerInfo.Weight - BannerInfo.Weight;
            }
            
            return otherInfo.BannerInfo.Format.Width - BannerInfo.Format.Width;
        }
        return 0;
    }
}
