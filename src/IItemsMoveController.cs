/*
 * Queues item moves and starts them with an optional finish callback and a moving type, which
 * defaults to Move.
 */
using System;

public interface IItemsMoveController
{
    bool IsMoving { get; }
    void AddItemToQueue(MoveInfo moveInfo);
    void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move);
    void OnItemMoveFinihed(MoveInfo moveInfo);
}
