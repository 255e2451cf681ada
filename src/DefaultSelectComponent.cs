/*
 * Shows or hides a selection indicator and turns pointer input on the item's collider into
 * selection click and enter events. Initialize must run first so events carry the item.
 */
using Events.GameEvents;
using UnityEngine;

public class DefaultSelectComponent : CellSizedCollider, ISelectComponent
{
    [SerializeField] private GameObject _indicator;

    public void Select(bool value)
    {
        _indicator.SetActive(value);
    }

	private BaseItem _item;

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }
	
	private void OnMouseDown()
    {
        EventPublisher.Publish(new SelectableItemClick(_item));
    }

    private void OnMouseEnter()
    {
        // Enter counts only while the left button is held, so dragging across items reports each
        // one and plain hovering does not.
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        
        EventPublisher.Publish(new SelectableItemEnter(_item));
    }
}
