/*
 * Bobs the _content child up and down in a loop as a hint until StopHint cancels the coroutine and
 * tween and returns the content to its local origin.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class DefaultHintComponent : MonoBehaviour, IHintComponent
{
    [SerializeField] Transform _content;

    bool _isHinting;
    Tweener _hintTweener;
    Coroutine _hintCoroutine;

    public void StartHint(bool forTutor = false)
    {
        if (_isHinting)
            return;
        // The coroutine runs up to its first yield inside StartCoroutine, so _isHinting is already
        // true when this returns and a second call is ignored.
        _hintCoroutine = StartCoroutine(AnimateHintCoroutine(forTutor));
    }

    public void StopHint()
    {
        _isHinting = false;
        if (_hintCoroutine != null)
            StopCoroutine(_hintCoroutine);
        if (_hintTweener != null)
            _hintTweener.Kill();
        _content.transform.localPosition = Vector3.zero;
    }

    IEnumerator AnimateHintCoroutine(bool forTutor = false)
    {
        _isHinting = true;
        while (_isHinting)
        {
            SoundController.Play(SoundType.g_item_hint);
            // Each cycle rises 10 units in 0.2 s and falls back with a bounce; the 0.2 s and 1.7 s
            // waits give a 1.9 s period.
            _hintTweener = _content.DOLocalMove(Vector3.zero.AddY(10f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            _hintTweener = _content.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(1.7f);
            // In tutor mode an extra sound plays at the end of every cycle.
            if (forTutor)
                SoundController.Play(SoundType.g_tutor_hint);
        }
    }
}
