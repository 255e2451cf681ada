/*
 * Animates an item along a path of cells with a linear DOTween sequence. It then plays a landing
 * animation and reports the finished move to the move controller. Initialize must run before Move
 * so the cached transform is set.
 */
using DG.Tweening;
using Zenject;
using UnityEngine;

public class DefaultMoveComponent : BaseMoveComponent
{
    [Inject] private IItemsMoveController _itemsMoveController;
    [Inject] private PositionHelper _positionHelper;

    [SerializeField] private Animation _animation;
    [SerializeField] private float _movingDuration = 0.1f;

    private MoveInfo _moveInfo;
    private Transform _transform;

    public override void Move(MoveInfo moveInfo)
    {
		base.Move(moveInfo);
        // Kept for the completion callback; a new Move before the last one completes replaces it.
        _moveInfo = moveInfo;

        var sequence = DOTween.Sequence();
        sequence.SetEase(Ease.Linear).OnComplete(OnMoveComplete);
		
        for (var i = 0; i < moveInfo.Positions.Count; i++)
        {
            var to = moveInfo.Positions[i];
            var toPosition = _positionHelper.GetLocalPosition(to, _item.ItemType);
            // The first segment starts at the current position, and each later segment starts at
            // the previous waypoint.
            var from = i <= 0 ? _transform.localPosition : _positionHelper.GetLocalPosition(moveInfo.Positions[i - 1], _item.ItemType);
            // Duration scales with length in cells: with _movingDuration 0.1, a segment two cells
            // long lasts 0.2 seconds.
            var distance = Vector3.Distance(@from, toPosition) / Constants.CELL_SIZE;
            sequence.Append(_transform.DOLocalMove(toPosition, _movingDuration * distance).SetEase(Ease.Linear));
        }

        sequence.Play();
    }

    public override void Initialize()
    {
        base.Initialize();
        _transform = GetComponent<Transform>();
    }

    private void OnMoveComplete()
    {
        _animation.Play("TileFallAnimation");
        OnMoveFinished(_moveInfo);
    }

    private void OnMoveFinished(MoveInfo moveInfo)
    {
        _itemsMoveController.OnItemMoveFinihed(moveInfo);
    }
}
