/*
 * Makes a text label and its effect colour blink by tweening both alphas with DOTween. The tweens
 * are started from a coroutine that runs from enable until disable. Each 0.9 s cycle fades out
 * over 0.3 s, stays invisible for 0.3 s, then fades in over 0.3 s before the next fade-out begins.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class LoadingDotAnimator : MonoBehaviour
{
    [SerializeField] private TextMesh _text;
    [SerializeField] private TextMeshController _textMeshController;
    [SerializeField] private float _startDelay;

    private Tweener _tweener;
    private Tweener _effectTweener;

    private void OnEnable()
    {
        // The text colour is reset to opaque white, and the effect colour to its own RGB with
        // alpha 1, because a disable in mid-fade leaves both partly transparent.
        _text.color = new Color(1, 1, 1, 1);
        _textMeshController.SetEffectColor(new Color(_textMeshController.EffectColor.r, _textMeshController.EffectColor.g, _textMeshController.EffectColor.b, 1));
        StartCoroutine(AnimationCoroutine());
    }

    private void OnDisable()
    {
        // Killing the tweens stops them from writing colours after disable. The null checks cover
        // a disable that happens before the first tween exists, such as during _startDelay.
        if(_tweener != null)
            _tweener.Kill();
        if(_effectTweener != null)
            _effectTweener.Kill();
        StopAllCoroutines();
    }


    private IEnumerator AnimationCoroutine()
    {
        // _startDelay shifts this instance's phase within the cycle.
        yield return new WaitForSeconds(_startDelay);

        while(true)
        {
            _tweener = DOTween.ToAlpha(() => _text.color, x => _text.color = x, 0, 0.3f)
                                      .SetEase(Ease.Linear);
            _effectTweener = DOTween.ToAlpha(() => _textMeshController.EffectColor, x => _textMeshController.SetEffectColor(x), 0, 0.3f)
                                      .SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForSeconds(0.3f);
            _tweener = DOTween.ToAlpha(() => _text.color, x => _text.color = x, 1, 0.3f)
                                      .SetEase(Ease.Linear);
            _effectTweener = DOTween.ToAlpha(() => _textMeshController.EffectColor, x => _textMeshController.SetEffectColor(x), 1, 0.3f)
                                      .SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
