/*
 * Gets board items by type, data and coordinates, placed either by initialization type or at a
 * given position, and releases them.
 */
using UnityEngine;

public interface IItemsFactory
{
    bool AppearNewItems { get; set; }
    BaseItem GetItem(ItemType itemType, BaseItemData data, ItemCoords coords, ItemInitializationType initializationType);
    BaseItem GetItemAndSetPosition(ItemType itemType, BaseItemData data, ItemCoords coords, Vector3 position);
    void ReleaseItem(BaseItem item);
}
