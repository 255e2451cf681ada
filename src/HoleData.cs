/// <summary>
/// Item data of type Hole with no other fields.
/// </summary>
public class HoleData : BaseItemData
{
    public HoleData()
    {
        ItemType = ItemType.Hole;
    }
}
