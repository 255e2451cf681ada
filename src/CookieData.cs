/*
 * Serializable cookie item data tagged with its CookieType.
 */
using System;

[Serializable]
public class CookieData : BaseItemData
{
    public CookieType Type;

    public CookieData(CookieType type)
    {
        ItemType = ItemType.Cookie;
        Type = type;
    }
}
