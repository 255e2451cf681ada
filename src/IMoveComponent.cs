/// <summary>
/// Move component with an Initialize step and a Move that takes a MoveInfo.
/// </summary>
public interface IMoveComponent
{
    void Initialize();
    void Move(MoveInfo moveInfo);
}
