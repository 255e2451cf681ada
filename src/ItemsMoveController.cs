/*
 * Moves items in batches. AddItemToQueue keeps one MoveInfo per item and merges extra positions
 * into an existing entry. StartMove publishes FieldHasBeenChanged and starts every queued move.
 * OnItemMoveFinihed counts completions, and after the last one it clears the batch and runs the
 * callback. Adds and starts are ignored while a batch is moving.
 */
using System;
using System.Collections.Generic;

public class ItemsMoveController : IItemsMoveController
{
    private List<MoveInfo> _movingItems = new List<MoveInfo>();
    private int _movingItemsCount = 0;
    private int _alreadyMovedItemsCount = 0;
    private bool _isMoving;
    private Action _onMoveFinished;

    public bool IsMoving => _isMoving;

    public void AddItemToQueue(MoveInfo moveInfo)
    {
        if (_isMoving)
            return;
        
        foreach (var item in _movingItems)
        {
            if (item.Item == moveInfo.Item)
            {
                item.Positions.AddRange(moveInfo.Positions);
                return;
            }
        }
        
        _movingItems.Add(moveInfo);
        _movingItemsCount++;
    }

    public void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move)
    {
        if(_isMoving)
            return;

        _onMoveFinished = onMoveFinished;

        // An empty queue runs the callback immediately, without publishing FieldHasBeenChanged or
        // entering the moving state.
        if (_movingItemsCount == 0)
        {
            InvokeOnMoveFinished();
            return;
        }
        
        EventPublisher.Publish(new Events.GameEvents.FieldHasBeenChanged());
        _isMoving = true;

        switch (movingType)
        {
            case MovingType.Move:
                _movingItems.ForEach(moveInfo => moveInfo.Item.GetMovableProperty().Move(moveInfo));
                break;
            case MovingType.Mixer:
                _movingItems.ForEach(moveInfo => moveInfo.Item.GetMixerableProperty().Move(moveInfo));
                break;
        }
    }

    public void OnItemMoveFinihed(MoveInfo moveInfo)
    {
        _alreadyMovedItemsCount++;
        
        // Example: with three queued items, the first two completions return here and the third
        // one finishes the batch.
        if (_alreadyMovedItemsCount < _movingItemsCount)
            return;

        _isMoving = false;
        
        _movingItemsCount = 0;
        _alreadyMovedItemsCount = 0;
        _movingItems.Clear();
        
        InvokeOnMoveFinished();
    }
    
    private void InvokeOnMoveFinished()
    {
        _onMoveFinished?.Invoke();
    }
}
