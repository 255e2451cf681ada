/*
 * Flies a task icon to its panel node. The sprite is set from the node's target, and the item
 * moves to the target position while fading and, optionally, shrinking. When the move ends, the
 * node's count drops by one and the owner's callback receives the item back.
 */
using System;

using DG.Tweening;
using Game.Task.Signals;

using UnityEngine;

using Zenject;

public class AnimatedTaskItem : MonoBehaviour
{
    [Inject]
    private ITaskGraphicsController _taskGraphicsController;
    [Inject]
    private AnimatedTaskItemStartedSignal.Trigger _animatedTaskItemStartedSignal;

    [SerializeField]
    private tk2dSprite _sprite;

    private TaskPanelNode _targetNode;

    private Action<AnimatedTaskItem> _callback;

    public void SetDataAndAnimate(Vector3 targetPosition, TaskPanelNode targetNode, Action<AnimatedTaskItem> callback, bool animateScale)
    {
        _targetNode = targetNode;
        _callback = callback;
        _sprite.SetSprite(_taskGraphicsController.GetSpriteName(targetNode.Data));
        // Alpha and scale are restored here because the fade and shrink tweens below leave the
        // item invisible and zero-sized.
        _sprite.color = new Color(1, 1, 1, 1);
        transform.localScale = Vector3.one;

        transform.DOMove(targetPosition, 0.6f).SetEase(Ease.OutCubic).OnComplete(this.OnMoveFinished);
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.3f).SetEase(Ease.InOutCubic).SetDelay(0.3f);

        if (animateScale)
        {
            transform.DOScale(new Vector3(0, 0, 1), 0.45f).SetEase(Ease.InOutCubic).SetDelay(0.15f);
        }

        _animatedTaskItemStartedSignal.Fire();
    }

    void OnMoveFinished()
    {
        _targetNode.DecreaseCount();
        _callback(this);
    }
}
