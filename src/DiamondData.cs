/// <summary>
/// Item data of type Diamond with no other fields.
/// </summary>
public class DiamondData : BaseItemData
{
    public DiamondData()
    {
        ItemType = ItemType.Diamond;
    }
}
