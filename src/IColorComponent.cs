/// <summary>
/// Carries the IColorable members plus SetColor.
/// </summary>
public interface IColorComponent
{
    bool CanMakeCombination { get; }
    bool InvolvedInCombination { get; }
    ItemColor Color { get; }
    void SetColor(ItemColor color);
}
