/// <summary>
/// An item property that carries a colour and two combination flags.
/// </summary>
public interface IColorable : IItemProperty
{
    bool CanMakeCombination { get; }
    bool InvolvedInCombination { get; }
    ItemColor Color { get; }
}
