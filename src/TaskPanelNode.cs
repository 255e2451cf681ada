/*
 * Shows one level target with its icon and remaining count, then a check mark once the count
 * reaches zero. Initialize must run first, since it stores the target, copies its quantity and
 * subscribes to the target's unknown-mode change. Later mode changes redraw the icon, with an
 * animation when leaving unknown mode.
 */
using System.Collections;

using DG.Tweening;

using UnityEngine;

using Zenject;

public class TaskPanelNode : MonoBehaviour
{
    [Inject]
    private ITaskGraphicsController _taskGraphicsController;

    [SerializeField]
    private tk2dSprite _sprite;
    [SerializeField]
    private TextMeshController _countText;
    [SerializeField]
    private GameObject _checkMark;

    [SerializeField]
    private GameObject _bgWindow;
    [SerializeField]
    private GameObject _bgGame;

    private int _count;
    private LevelTarget _data;

    public LevelTarget Data
    {
        get
        {
            return _data;
        }
    }

    public void Initialize(LevelTarget data, TaskShowPlace place, bool inEditor = false)
    {
        if (_bgWindow != null)
        {
            _bgWindow.SetActive(place == TaskShowPlace.Window);
        }

        if (_bgGame != null)
        {
            _bgGame.SetActive(place == TaskShowPlace.Game);
        }

        _data = data;
        _count = data.Quantity;
        _countText.SetText(data.Quantity);

        this.UpdateGraphics();

        _data.OnUnknownModeChanged += UnknownModeChanged;
    }

    /// <summary>
    /// Called once per arriving AnimatedTaskItem; at exactly zero, the count text is replaced by
    /// the check mark.
    /// </summary>
    public void DecreaseCount()
    {
        _count--;
        _countText.SetText(_count.ToString());

        if (_count == 0)
        {
            _countText.gameObject.SetActive(false);
            _checkMark.gameObject.SetActive(true);
        }
    }

    private void UpdateGraphics()
    {
        // The icon name is lowercased here, and unknown mode hides the count.
        _sprite.SetSprite(_taskGraphicsController.GetSpriteName(_data).ToLower());
        _countText.gameObject.SetActive(!_data.IsUnknownMode);
    }

    private void UnknownModeChanged(bool value)
    {
        if (value)
        {
            this.UpdateGraphics();
        }
        else
        {
            this.StartCoroutine(SwitchingFromUnknownModeCoroutine());
        }
    }

    private IEnumerator SwitchingFromUnknownModeCoroutine()
    {
        // Shrinks the node to zero over 0.3 s, swaps the graphics while it is invisible, then
        // grows it back, so the change is not seen mid-scale.
        gameObject.transform.DOScale(new Vector3(0.0F, 0.0F, 1.0F), 0.3F).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.3F);

        this.UpdateGraphics();

        gameObject.transform.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBack);
    }
}
