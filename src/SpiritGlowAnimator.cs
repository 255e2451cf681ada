/*
 * Makes a sprite pulse while its object is enabled. A coroutine alternately fades alpha to 0.6 and
 * back to 1 with random durations, and Hide ends the pulse and fades the sprite to zero.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SpiritGlowAnimator : MonoBehaviour
{
    [SerializeField] private tk2dSprite _sprite;

    private Tweener _tweener;

    public void Hide()
    {
        // The running pulse tween is killed first so that it does not keep writing the sprite
        // colour during the fade-out; stopping the coroutines prevents new pulse tweens from
        // starting.
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        StopAllCoroutines();
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.3f).SetEase(Ease.Linear);
    }

    private void OnEnable()
    {
        StartCoroutine(GlowCoroutine());
    }

    /// <summary>
    /// Disabling stops the loop, but a tween already started keeps running; each OnEnable starts a
    /// fresh loop.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator GlowCoroutine()
    {
        while (true)
        {
            // Each half-cycle is a 0.6 to 0.8 second fade plus a 0.1 to 0.2 second pause; for
            // example, a 0.7 fade and a 0.15 pause give 0.85 seconds before the next tween.
            float interval = Random.Range(0.6f, 0.8f);

            _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0.6f, interval).SetEase(Ease.Linear);

            yield return new WaitForSeconds(interval + Random.Range(0.1f, 0.2f));

            interval = Random.Range(0.6f, 0.8f);

            _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, interval).SetEase(Ease.Linear);

            yield return new WaitForSeconds(interval + Random.Range(0.1f, 0.2f));
        }
    }
}
