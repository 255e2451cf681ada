/*
 * Colored grid item that implements its capabilities by forwarding to sibling Default...Component
 * instances fetched in InitializeComponents, which also registers this object's interfaces in
 * _properties. Initialization stores the BirdData, applies its color as a Spine skin and starts a
 * coroutine that plays a jump animation while tweening the item into place. A direct hit publishes
 * task and damage events, a near hit only a damage event. It reports itself as a simple super
 * type, never changes that, and throws from both super-long animation calls.
 */
using GameEvents = Events.GameEvents;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Spine.Unity;

public class Bird : BaseItem, IHintable, IMovable, IColorable, ISelectable, ISuperable, ITargetable
{
	[Inject] IExplosionsFactory _explosionsFactory;
	[SerializeField] SkeletonAnimation _animation;

	BirdData _data;
	
	IMoveComponent      _moveComponent;
	IColorComponent     _colorComponent;
	ISelectComponent    _selectComponent;
	ITargetComponent    _targetComponent;
	IHintComponent      _hintComponent;
	
	public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
	{
		base.Initialize(coords, data, parent, initializationType);
		
		// Runs after the base call so Coords and _transform are already set when the entrance
		// coroutine reads them.
		Initialize(data, initializationType);
	}

	public override void Damage()
	{
	    // The source is reset before publishing; the second ItemDamaged argument is true here but
	    // false in DamageAsNear, matching Box, which passes true only when its last level is
	    // removed.
	    DamageSource = DamageSource.Default;
	    
		SoundController.Play(SoundType.g_bird_collect);
		EventPublisher.Publish(new GameEvents.CheckTask(this, true));
		EventPublisher.Publish(new GameEvents.ItemDamaged(this, true, 0));
	}
	
	public override void DamageAsNear()
	{
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0));
	}


	#region IMovable
	
	public void Move(ItemCoords targetCoords, Action callback)
	{
		// The target coordinates are not applied: outside initialization the coroutine ignores its
		// coords argument and tweens to the current Coords, so Coords must already hold the
		// destination.
		StartCoroutine(MoveCoroutine(targetCoords, callback, false, ItemInitializationType.AtRuntime));
	}

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }
	
	#endregion
	
	#region IColorable
	public bool CanMakeCombination { get { return _colorComponent.CanMakeCombination; } }

    public bool InvolvedInCombination { get { return _colorComponent.InvolvedInCombination; } }

    public ItemColor Color { get { return _colorComponent.Color; } }
    
	public void SetColor(ItemColor color)
	{
		_colorComponent.SetColor(color);
		_data.Color = Color;
		
		// The skin name is the color enum name in lower case, and reinitialising the skeleton
		// makes the new skin take effect.
		_animation.initialSkinName = _data.Color.ToString().ToLower();
        _animation.Initialize(true);
    }
	#endregion

	#region ISelectable

	public void Select(bool value)
	{
		_selectComponent.Select(value);
	}

	#endregion

	#region ISuperable
	public SuperType SuperType { get { return SuperType.Simple; } }

	public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
	{
		// The bird's own type stays Simple; a non-simple request is only announced through a
		// Superate event.
		if (superType != SuperType.Simple)
		    EventPublisher.Publish(new GameEvents.Superate(this, superType));
	}

	public void AnimateSuperLongExplosion()
	{
		throw new Exception("BIRD: AnimateSuperLongExplosion()");
	}

	public void AnimateTwoSuperLongCombination(BaseItem secondItem)
	{
		throw new Exception("BIRD: AnimateTwoSuperLongCombination(" + secondItem.ItemType + ")");
	}
	#endregion
    
    #region IHintable
    
    public void StartHint(bool forTutor = false)
    {
        _hintComponent.StartHint(forTutor);
    }
    
    public void StopHint()
    {
        _hintComponent.StopHint();
    }
    
    #endregion

	IEnumerator MoveCoroutine(ItemCoords coords, Action callback, bool isInitialization, ItemInitializationType initializationType)
	{
		// On initialization the item starts one CELL_SIZE lower on Y than its target and jumps up
		// into place.
		if (isInitialization)
		{
		    Vector3 pos = _positionHelper.GetLocalPosition(coords, ItemType);
			transform.localPosition = pos.AddY(-Constants.CELL_SIZE);
        }
        
        // Waits for the whole jump sequence so the callback runs only after it ends.
        yield return StartCoroutine(Move(initializationType));
            
		if (callback != null)
			callback();
	}
    
	/// <summary>
	/// The waits total 0.125 + 0.625 + 0.133 + 0.075 = 0.958 s; the 0.6875 s move tween outlasts
	/// its 0.625 s wait, so its last 0.0625 s overlaps the key animation. The jump sound plays only
	/// for runtime moves.
	/// </summary>
	IEnumerator Move(ItemInitializationType initializationType)
	{
	    if (initializationType == ItemInitializationType.AtRuntime)
        	SoundController.Play(SoundType.g_bird_jump);
		_animation.state.SetAnimation(0, "jump", false);
		yield return new WaitForSeconds(0.125f);

		Vector3 pos = _positionHelper.GetLocalPosition(Coords, ItemType);

		_transform.DOLocalMove(pos, 0.6875f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.625f);

		_animation.state.SetAnimation(0, "key", true);
		yield return new WaitForSeconds(0.133f);

		_animation.state.SetAnimation(0, "still_before", true);
		yield return new WaitForSeconds(0.075f);
	}

	void Initialize(BaseItemData baseData, ItemInitializationType initializationType)
	{
		_data = baseData as BirdData;
		SetColor(_data.Color);
		StartCoroutine(MoveCoroutine(Coords, null, true, initializationType));
	}

    string GetSpriteName(ItemColor color)
    {
        return color.ToString();
    }

	protected override void InitializeComponents ()
	{
		base.InitializeComponents ();
		
		_moveComponent = GetComponent<DefaultMoveComponent>();
		_moveComponent.Initialize();
		
		_colorComponent = GetComponent<DefaultColorComponent>();

		_selectComponent = GetComponent<DefaultSelectComponent>();
		_selectComponent.Initialize();

		_targetComponent = GetComponent<DefaultTargetComponent>();
		_targetComponent.Initialize();
		
		_hintComponent = GetComponent<DefaultHintComponent>();

		// A fresh dictionary, then one entry per capability interface, each resolved by
		// GetInterface on this GameObject.
		_properties = new Dictionary<ItemProperty, IItemProperty>();
		_properties.Add(ItemProperty.Movable, gameObject.GetInterface<IMovable>());
		_properties.Add(ItemProperty.Colorable, gameObject.GetInterface<IColorable>());
		_properties.Add(ItemProperty.Selectable, gameObject.GetInterface<ISelectable>());
		_properties.Add(ItemProperty.Superable, gameObject.GetInterface<ISuperable>());
		_properties.Add(ItemProperty.Targetable, gameObject.GetInterface<ITargetable>());
        _properties.Add(ItemProperty.Hintable, gameObject.GetInterface<IHintable>());
	}
}
