/*
 * Moves the map arrow, either placing it at once or tweening it with DOTween over _moveDuration.
 * When a tween completes it calls a one-shot arrival callback. Each new placement or move, and
 * destruction, kills the running tween and drops its pending callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The map arrow over the current level. The arrival callback of a move can be dropped before
/// the arrow arrives.
/// </summary>
public class ArrowController : MonoBehaviour
{
    [SerializeField] private float _moveDuration = 1f;

    private Tweener _moveTween;
    private Action _onArrived;

    public void SetToPosition(Vector3 position)
    {
        KillMove();
        transform.localPosition = position;
    }

    public void MoveToPosition(Vector3 position, Action onArrived)
    {
        KillMove();
        _onArrived = onArrived;
        _moveTween = transform.DOLocalMove(position, _moveDuration).SetEase(Ease.InOutCubic).OnComplete(OnMoveComplete);
    }

    public void RemoveCallback()
    {
        _onArrived = null;
    }

    private void OnMoveComplete()
    {
        _moveTween = null;

        // The callback is cleared before the call, so a callback that starts a new move keeps that
        // move's own callback.
        var onArrived = _onArrived;
        _onArrived = null;
        if (onArrived != null)
        {
            onArrived();
        }
    }

    private void KillMove()
    {
        _onArrived = null;
        if (_moveTween != null)
        {
            _moveTween.Kill();
            _moveTween = null;
        }
    }

    private void OnDestroy()
    {
        KillMove();
    }
}
