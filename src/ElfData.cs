/// <summary>
/// Item data of type Elf with no other fields.
/// </summary>
public class ElfData : BaseItemData
{
    public ElfData()
    {
        ItemType = ItemType.Elf;
    }
}
