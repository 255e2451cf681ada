/*
 * Multi-level target item: each direct or near hit lowers BoxData.Level by one, plays the clip
 * named after the type and level, and publishes damage events, marking the final hit once the
 * level reaches zero.
 */
using GameEvents = Events.GameEvents;
using UnityEngine;
using System.Collections.Generic;

public class Box : BaseItem, ITargetable
{
	[SerializeField] tk2dSpriteAnimator	_animator;

	ITargetComponent _targetComponent;
	
	[SerializeField]
	BoxData				_boxData;
	
	public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
	{
		base.Initialize(coords, data, parent, initializationType);
		
		_boxData = data as BoxData;

		UpdateGraphics(true);
	}

	public override void Damage()
	{
		DecreaseLevel();
	}
	
	public override void DamageAsNear()
	{
		DecreaseLevel();
	}

	/// <summary>
	/// Returns the clip length in seconds as frame count over fps, e.g. 12 frames at 24 fps gives
	/// 0.5; with sprite true the clip is stopped so it serves as a still image.
	/// </summary>
	float UpdateGraphics(bool sprite = false)
	{
		_animator.Play(CurrentGraphics(sprite));
		if (sprite)
			_animator.Stop();
		return _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps;
	}

	void DecreaseLevel()
	{
		_boxData.Level --;

		SoundController.Play(SoundType.g_box_damage);
		
		var animTime = UpdateGraphics();

		// Only the hit that brings Level to zero passes true together with the clip length.
		if (_boxData.Level > 0)
		{
		    EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0));
		}
		else
		{
		    EventPublisher.Publish(new GameEvents.ItemDamaged(this, true, animTime));
		}
        
        EventPublisher.Publish(new GameEvents.ItemLevelChanged());
	}

	string CurrentGraphics(bool sprite = false)
	{
		// With Level 3 the still image uses "<type>_2"; after one hit Level is 2 and "<type>_2"
		// plays as an animation.
		return _boxData.ItemType + "_" + (_boxData.Level - (sprite ? 1 : 0));
	}

	protected override void InitializeComponents ()
	{
		base.InitializeComponents ();

		_targetComponent = GetComponent<DefaultTargetComponent>();
		_targetComponent.Initialize();

		_properties = new Dictionary<ItemProperty, IItemProperty>();
		_properties.Add(ItemProperty.Targetable, gameObject.GetInterface<ITargetable>());
        }
}
