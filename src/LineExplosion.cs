using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The effect of a line blast. A vertical blast is the horizontal one turned by 90 degrees; when it
/// has played, the callback gets the effect back, for example to return it to its pool.
/// </summary>
public class LineExplosion : MonoBehaviour
{
    [SerializeField] private float _duration = 0.5f;

    public void Play(LineExplosionDirection direction, Action<LineExplosion> onFinished)
    {
        transform.localRotation = direction == LineExplosionDirection.Vertical ? Quaternion.Euler(0f, 0f, 90f) : Quaternion.identity;
        StartCoroutine(WaitForFinish(onFinished));
    }

    private IEnumerator WaitForFinish(Action<LineExplosion> onFinished)
    {
        yield return new WaitForSeconds(_duration);
        onFinished(this);
    }
}
