/*
 * Turns a click on the item's collider into a targetable click event unless the item is blocked.
 */
using Events.GameEvents;
using UnityEngine;

public class DefaultTargetComponent : CellSizedCollider, ITargetComponent
{
	[SerializeField] private bool _isBlocked;
    /// <summary>
    /// Can be toggled at runtime to stop clicks without disabling the collider.
    /// </summary>
    public bool IsBlocked { get { return _isBlocked; } set { _isBlocked = value; } }

	private BaseItem _item;

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }
	
	private void OnMouseDown()
    {
        if (_isBlocked)
        {
            return;
        }
        
        EventPublisher.Publish(new TargetableItemClick(_item));
    }
}
