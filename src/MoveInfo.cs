/*
 * Pairs an item with the cell positions it moves through, in order. ItemsMoveController appends
 * positions to an existing entry for the same item.
 */
using System.Collections.Generic;

public class MoveInfo
{
    public BaseItem Item;
    public List<ItemCoords> Positions = new List<ItemCoords>();

    public MoveInfo(BaseItem item, List<ItemCoords> positions)
    {
        Item = item;
        Positions = positions;
    }
    
    public MoveInfo(BaseItem item, ItemCoords position)
    {
        Item = item;
        Positions.Add(position);
    }

    public MoveInfo(BaseItem item)
    {
        Item = item;
    }
}
