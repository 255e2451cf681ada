/*
 * Serializable down-item data tagged with its DownItemType.
 */
using System;

[Serializable]
public class DownItemData : BaseItemData
{
    public DownItemType Type;

    public DownItemData(DownItemType type)
    {
        ItemType = ItemType.DownItem;
        Type = type;
    }
}
