/// <summary>
/// Item data that carries a color and whether the item can join combinations; subclasses set
/// ItemType.
/// </summary>
public class ColoredItemData : BaseItemData
{
    public ItemColor Color;
    public bool CanMakeCombination;

    public ColoredItemData(ItemColor color, bool canMakeCombination)
    {
        Color = color;
        CanMakeCombination = canMakeCombination;
    }
}
