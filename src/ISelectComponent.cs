/// <summary>
/// Component that is initialized and turns an item's selection on or off.
/// </summary>
public interface ISelectComponent
{
    void Initialize();
    void Select(bool value);
}
