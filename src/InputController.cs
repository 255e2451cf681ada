/*
 * Answers whether the player may act right now. IsControlAvailable is true only when no move,
 * destruction, mechanic or bonus is in progress, the task is not won, the opening field sequence
 * has finished and the stone eater is not blocking actions. It keeps no state of its own and reads
 * each flag on every call.
 */
using Events.GameEvents;
using Zenject;

public class InputController
{
    private readonly IItemsMoveController _itemsMoveController;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly IMechanicsController _mechanicsController;
    private readonly IBonusesController _bonusesController;
    private readonly ITaskModel _taskModel;
    private readonly GameController _gameController;
    private readonly StoneEaterController _stoneEaterController;

    public InputController(
        IItemsMoveController itemsMoveController,
        IItemsDestroyController itemsDestroyController,
        IMechanicsController mechanicsController,
        IBonusesController bonusesController,
        ITaskModel taskModel,
        GameController gameController,
        StoneEaterController stoneEaterController
    )
    {
        _itemsMoveController = itemsMoveController;
        _itemsDestroyController = itemsDestroyController;
        _mechanicsController = mechanicsController;
        _bonusesController = bonusesController;
        _taskModel = taskModel;
        _gameController = gameController;
        _stoneEaterController = stoneEaterController;
    }

    /// <summary>
    /// For example, during the opening sequence GameController.IsFieldInitialized is false, so this
    /// returns false even when every other flag is clear.
    /// </summary>
    public bool IsControlAvailable
    {
        get
        {
            return !_itemsMoveController.IsMoving &&
                   !_itemsDestroyController.IsDestroying &&
                   !_mechanicsController.IsExecuting &&
                   !_bonusesController.IsBonusUsing &&
                   !_taskModel.IsWin &&
                   _gameController.IsFieldInitialized &&
                   !_stoneEaterController.BlockUserActions;
        }
    }
}
