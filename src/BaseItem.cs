/*
 * Base for items on the board grid: Initialize or InitializeWithPosition reparents the object,
 * stores its Coords and sets its local position, running the subclass InitializeComponents hook
 * once per instance beforehand. Subclasses fill _properties in that hook, and the typed
 * Get...Property methods look entries up by key and cast them with as. They yield null when a key
 * is absent or the entry lacks the interface. The cached _transform is set during initialization
 * or Deactivate, so the tween methods expect one of those calls first. IsShow gates the appearance
 * and scale animations.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Events;
using DG.Tweening;

public abstract class BaseItem : MonoBehaviour
{
	[Inject] protected PositionHelper _positionHelper;
	
	public ItemType ItemType;
	
	[HideInInspector]
	public ItemCoords Coords;
	[HideInInspector]
	public bool IsAppeared;
	[HideInInspector]
	public bool IsShow = true;
    
	/// <summary>
	/// Keyed capability table; subclasses replace it in InitializeComponents, and a missing key
	/// means the item lacks that capability.
	/// </summary>
	protected Dictionary<ItemProperty, IItemProperty> _properties = new Dictionary<ItemProperty, IItemProperty>();
	
	[SerializeField]
	private Animator _pairsEffect;

	protected Transform _transform;

	/// <summary>
	/// Guards InitializeComponents so reinitialising the same object does not rebuild its
	/// components.
	/// </summary>
	private bool _isComponentsInitialized = false;

	public DamageSource DamageSource { get; protected set;}

	public abstract void Damage();
	public abstract void DamageAsNear();

	public virtual void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
	{
		Initialize(coords, parent);
		
		_transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);
	}
	
	public virtual void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
	{
		Initialize(coords, parent);

		_transform.localPosition = position;
	}

	public bool HasProperty(ItemProperty property)
	{
		return _properties.ContainsKey(property);
	}

	private void Initialize(ItemCoords coords, Transform parent)
	{
		if (!_isComponentsInitialized)
			InitializeComponents();
			
		if (_transform == null)
		    _transform = GetComponent<Transform>();

		_transform.parent = parent;
		Coords = coords;
	}

	/// <summary>
	/// Checks the key first so an absent capability returns null instead of throwing
	/// KeyNotFoundException.
	/// </summary>
	protected IItemProperty GetProperty(ItemProperty property)
	{
		if (!_properties.ContainsKey(property))
			return null;

		return _properties[property];
	}

	protected virtual void InitializeComponents()
	{
		_isComponentsInitialized = true;
	}
	
	#region Properties
    
    public IMovable GetMovableProperty()
    {
	    return GetProperty(ItemProperty.Movable) as IMovable;
    }
    
    public IMixerable GetMixerableProperty()
    {
        return GetProperty(ItemProperty.Mixerable) as IMixerable;
    }

    public IColorable GetColorableProperty()
    {
	    return GetProperty(ItemProperty.Colorable) as IColorable;
    }

    public ISelectable GetSelectableProperty()
    {
        return GetProperty(ItemProperty.Selectable) as ISelectable;
    }

    public ISuperable GetSuperableProperty()
    {
        return GetProperty(ItemProperty.Superable) as ISuperable;
    }

    public IHintable GetHintableProperty()
    {
        return GetProperty(ItemProperty.Hintable) as IHintable;
    }
    #endregion
    
	public void SetDamageSource(DamageSource damageSource)
	{
		DamageSource = damageSource;
	}

	/// <summary>
	/// The effect played where a line blast passes this item; null when the prefab has none.
	/// </summary>
	public Animator GetPairsEffect()
	{
		return _pairsEffect;
	}
	
	public void Deactivate()
	{
		if (_transform == null)
			_transform = GetComponent<Transform>();
		// The transform is fetched here too because Deactivate may run before any Initialize; the
		// object is parked at the world origin before being disabled.
		_transform.position = Vector3.zero;
		gameObject.SetActive(false);	    
	}
	
	public void Activate()
	{
	    gameObject.SetActive(true);	    
	}

	public void MoveItemToCenterOfCombination(ItemCoords targetCoords, TweenCallback callback)
	{
		// Uses the plain grid conversion from ItemCoords, not _positionHelper, so the item ends at
		// (I*CELL_SIZE, -J*CELL_SIZE) locally; the callback fires when the 0.3 s tween ends.
		_transform.DOLocalMove(targetCoords.GetLocalPosition(), 0.3f)
            .SetEase(Ease.InOutQuint)
			.OnComplete(callback);
    }

    public bool CanComposeCombination()
    {
        var colorable = GetColorableProperty();
	    var superable = GetSuperableProperty();
	    
        // True only for a colorable item that allows combinations and is not SuperLong; an item
        // with no Superable entry counts as plain.
        return colorable != null &&
               colorable.CanMakeCombination &&
               (superable == null || superable.SuperType != SuperType.SuperLong);
    }
    
	public void AnimateAppearance()
	{
	    // A hidden item neither animates nor is marked as appeared.
	    if (!IsShow)
	        return;
        
	    IsAppeared = true;
		_transform.DOScale(1.0f, 0.2f).SetDelay(0.05f)
			.SetEase(Ease.OutBack);
	}

	public void Show(bool value, bool isAnimation = true)
	{
	    // Repeating the current value does nothing, so no tween is restarted.
	    if (IsShow == value)
            return;
        
        IsShow = value;

	    // With isAnimation false only the flag changes and the scale is left as it is.
	    if (!isAnimation)
	        return;
        
	    if (IsShow)
            _transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        else
            _transform.DOScale(0f, 0.2f).SetEase(Ease.InCubic);
	}
}
