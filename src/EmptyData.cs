/// <summary>
/// Item data of type Empty with no other fields.
/// </summary>
public class EmptyData : BaseItemData
{
    public EmptyData()
    {
        ItemType = ItemType.Empty;
    }
}
