/// <summary>
/// A colored tile with a super type, flagged IsRandomColor exactly when its color is ItemColor.any.
/// </summary>
public class TileData : ColoredItemData
{
    public SuperType SuperType;
    public bool IsRandomColor;

    public TileData(ItemColor itemColor, SuperType superType) : base(itemColor, true)
    {
        ItemType = ItemType.Tile;

        SuperType = superType;

        IsRandomColor = itemColor == ItemColor.any;
    }
}
