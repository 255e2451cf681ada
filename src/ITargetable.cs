/// <summary>
/// Item property with no members; having this type on an item is its whole contract.
/// </summary>
public interface ITargetable : IItemProperty
{
}
