using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base controller of a top panel.
/// </summary>
public abstract class TopPanelController : MonoBehaviour
{
    /// <summary>
    /// The scale tweener.
    /// </summary>
    private Tweener _tweener;
    /// <summary>
    /// Determines if the panel is shown.
    /// </summary>
    private bool _isShow;

    /// <summary>
    /// Shows or hides the panel.
    /// </summary>
    /// <param name="value">If set to <c>true</c> the panel is shown.</param>
    public virtual void Show(bool value)
    {
        // A repeated call with the same state does nothing, so a running tween is not restarted.
        if (value == _isShow)
        {
            return;
        }

        _isShow = value;

        if (_tweener != null)
        {
            _tweener.Kill();
        }

        if (value)
        {
            // Starts from zero scale so the panel pops in from nothing.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(value);
            _tweener = transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            // The object is turned off only once the shrink tween completes.
            _tweener = transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
        }
    }

    /// <summary>
    /// Raises the hide complete event.
    /// </summary>
    private void OnHideComplete()
    {
        gameObject.SetActive(false);
    }
}
