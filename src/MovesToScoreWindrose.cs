/*
 * Flies one windrose to a local target while shrinking and fading it. When it arrives, it fires
 * the callback, spawns an explosion at its position and destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MovesToScoreWindrose : MonoBehaviour
{
    [SerializeField]
    private GameObject _explostionPrefab;

    [SerializeField]
    private tk2dSprite _sprite;

    private Action _callback;

    public void Move(Vector3 targetPosition, Action callback)
    {
        _callback = callback;
        var transform = GetComponent<Transform>();
        transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);

        var distance = Vector3.Distance(transform.position, targetPosition);
        // Duration scales with distance, so 300 units take 0.3 s; the fade is delayed so that its
        // 0.2 s ends together with the move.
        var time = distance * 0.001f;
        
        transform.DOLocalMove(targetPosition, time).SetEase(Ease.Linear).OnComplete(OnMoveFinished);
        transform.DOScale(0.8f, time).SetEase(Ease.Linear);
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.2f).SetEase(Ease.InOutCubic).SetDelay(time - 0.2f);
    }

    private void OnMoveFinished()
    {
        _callback();
        GameObject.Instantiate(_explostionPrefab, transform.position, Quaternion.identity);
        GameObject.Destroy(gameObject);
    }
}
