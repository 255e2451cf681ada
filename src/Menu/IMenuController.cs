/// <summary>
/// Menu controller interface with no members; it serves only as a type.
/// </summary>
public interface IMenuController
{
}
