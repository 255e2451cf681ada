using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies to the item of a node and then hands the node and itself to the callback, which damages
/// the node and returns the fireball to its pool.
/// </summary>
public class SuperLongFireball : MonoBehaviour
{
    [SerializeField] private float _moveDuration = 0.3f;

    public void MoveToTarget(DestroyNode node, Action<DestroyNode, SuperLongFireball> onMoveFinished)
    {
        Vector3 targetPosition = node.GetItem().transform.position.SetZ(transform.position.z);
        transform.DOMove(targetPosition, _moveDuration).SetEase(Ease.Linear).OnComplete(() => onMoveFinished(node, this));
    }
}
