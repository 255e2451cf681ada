/// <summary>
/// Item property of items whose selection can be turned on or off.
/// </summary>
public interface ISelectable : IItemProperty
{
    void Select(bool value);
}
