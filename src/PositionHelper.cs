/*
 * Converts item grid coordinates to a local position whose z is -10 times the item type's
 * priority, e.g. priority 2 gives z -20.
 */
using UnityEngine;
using UniRx;
public class PositionHelper
{
    private ItemsPriority _itemsPriority;

    public PositionHelper(ItemsPriority itemsPriority)
    {
        _itemsPriority = itemsPriority;
    }

    public Vector3 GetLocalPosition(ItemCoords coords, ItemType itemType)
    {
        var localPos = coords.GetLocalPosition();
        localPos = localPos.SetZ(-10f * _itemsPriority.GetPriority(itemType));
        return localPos;
    }
}
