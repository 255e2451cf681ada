/*
 * Shows a hint on a set of items after a delay. The overloads taking items or coordinates replace
 * the stored list, and the delay-only one reuses it. Each overload then starts a coroutine on the
 * view that waits and tells every Hintable item to start hinting. StopHint stops that coroutine
 * and tells the same items to stop. The list is kept until ClearItems empties it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintController
{
    private readonly HintView _view;
    private readonly FieldRepository _fieldRepository;

    private Coroutine _hintCoroutine;
    private List<BaseItem> _hintItems = new List<BaseItem>();

    public HintController(HintView view, FieldRepository fieldRepository)
    {
        _view = view;
        _fieldRepository = fieldRepository;
    }

    public void StartHint(List<BaseItem> hintItems, float delay = 4f, bool forTutor = false)
    {
        // Stores the caller's list itself, not a copy, so ClearItems later empties that same list
        // object.
        _hintItems = hintItems;

        StartHint(delay, forTutor);
    }

    public void StartHint(List<ItemCoords> coords, float delay = 4f, bool forTutor = false)
    {
        List<BaseItem> items = new List<BaseItem>();
        coords.ForEach(c => items.Add(_fieldRepository.GetCell(c).Item));

        StartHint(items, delay, forTutor);
    }

    public void StartHint(float delay = 4f, bool forTutor = false)
    {
        _hintCoroutine = _view.StartCoroutine(StartHintCoroutine(delay, forTutor));
    }

    public void StopHint()
    {
        // The guard covers a StopHint that arrives before any StartHint; items are told to stop
        // even if the delay had not yet run out.
        if (_hintCoroutine != null)
        {
            _view.StopCoroutine(_hintCoroutine);
        }

        foreach (BaseItem item in _hintItems)
        {
            if (item.HasProperty(ItemProperty.Hintable))
            {
                item.GetHintableProperty().StopHint();
            }
        }
    }

    public void ClearItems()
    {
        _hintItems.Clear();
    }

    private IEnumerator StartHintCoroutine(float delay, bool forTutor = false)
    {
        yield return new WaitForSeconds(delay);
        foreach (BaseItem item in _hintItems)
        {
            if (item.HasProperty(ItemProperty.Hintable))
            {
                item.GetHintableProperty().StartHint(forTutor);
            }
        }
    }
}
