/// <summary>
/// Item property of items that can be moved as a MoveInfo describes.
/// </summary>
public interface IMovable : IItemProperty
{
    void Move(MoveInfo moveInfo);
}
