using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows that an operation (a post, a sync, a logout) is running, then its result for a moment.
/// OnAnimationFinished fires with the result once the result has been shown.
/// </summary>
public class BaseAsyncIndication : MonoBehaviour
{
    public GameObject Progress;
    public GameObject Success;
    public GameObject Fail;
    public float ResultTime = 1f;

    /// <summary>
    /// True while an operation runs; a second start is ignored until the end or a reset to false.
    /// </summary>
    public bool IsStart;

    public event Action<bool> OnAnimationFinished;

    public void ReportOperationStart()
    {
        if (IsStart)
            return;

        IsStart = true;
        StopAllCoroutines();
        SetActive(Success, false);
        SetActive(Fail, false);
        SetActive(Progress, true);
    }

    public void ReportOperationEnd(bool isSuccess)
    {
        IsStart = false;
        SetActive(Progress, false);

        // A coroutine cannot run on an inactive object, so the result is reported at once.
        if (!gameObject.activeInHierarchy)
        {
            FireAnimationFinished(isSuccess);
            return;
        }

        StartCoroutine(ShowResult(isSuccess));
    }

    private IEnumerator ShowResult(bool isSuccess)
    {
        GameObject result = isSuccess ? Success : Fail;
        SetActive(result, true);
        yield return new WaitForSeconds(ResultTime);
        SetActive(result, false);
        FireAnimationFinished(isSuccess);
    }

    private void FireAnimationFinished(bool isSuccess)
    {
        if (OnAnimationFinished != null)
            OnAnimationFinished(isSuccess);
    }

    private static void SetActive(GameObject target, bool state)
    {
        if (target != null)
            target.SetActive(state);
    }
}
