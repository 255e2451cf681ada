/// <summary>
/// Finds combinations, optionally after swapping two items, finds super items, and clears ignored
/// items.
/// </summary>
public interface ICombinationsController
{
    CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem);
    CombinationsContainer FindCombinations();
    CombinationsContainer FindSuperItems();
    void ClearIgnoredItems();
}
