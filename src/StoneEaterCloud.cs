/*
 * Pops up a cloud that shows one task target. ShowTask finds the current target whose key matches
 * and clones it with unknown mode turned off. It fills the panel node, then scales the sprite in,
 * holds it and scales it out.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class StoneEaterCloud : MonoBehaviour
{
    [Inject]
    private ITaskController _taskController;

    [SerializeField]
    private TaskPanelNode _taskNode;
    [SerializeField]
    private tk2dSprite _sprite;

    public void ShowTask(string taskKey)
    {
        // First throws if no current target has this key, so the key must come from the active
        // targets.
        var target = _taskController.CurrentTargets.First(t => t.Key == taskKey);
        var newTarget = target.Clone();
        newTarget.IsUnknownMode = false;

        _taskNode.Initialize(newTarget, TaskShowPlace.Game, false);
        StartCoroutine(ShowCoroutine());
    }

    private void Start()
    {
        _sprite.gameObject.SetActive(false);
    }

    private IEnumerator ShowCoroutine()
    {
        _sprite.transform.localScale = new Vector3(0f, 0f, 1f);
        _sprite.gameObject.SetActive(true);
        _sprite.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

        // The 1.5 s count starts with the 0.4 s grow, so the cloud stays at full size for about
        // 1.1 s before the 0.3 s shrink.
        yield return new WaitForSeconds(1.5f);

        _sprite.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InBack)
            .OnComplete(() => _sprite.gameObject.SetActive(false));
    }
}
