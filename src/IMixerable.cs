/// <summary>
/// ItemsMoveController calls this Move for MovingType.Mixer and IMovable.Move for MovingType.Move.
/// The signatures are the same, so items that have both implement them explicitly.
/// </summary>
public interface IMixerable : IItemProperty
{
    void Move(MoveInfo moveInfo);
}
