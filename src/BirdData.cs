/// <summary>
/// Bird item data with a color; it can always take part in combinations.
/// </summary>
public class BirdData : ColoredItemData 
{
    public BirdData (ItemColor color) : base(color, true) {
        ItemType = ItemType.Bird;
    }
}
