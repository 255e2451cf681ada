/// <summary>
/// Abstract base whose ItemType field tells which kind of item a data object describes.
/// </summary>
public abstract class BaseItemData
{
    public ItemType ItemType;
}
