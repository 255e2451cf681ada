/*
 * Elf item that counts hits and moves between cells with an animation. Initialize resets its
 * counters and plays the animator. Both damage paths add one to ReceivedDamageCount and publish
 * ItemDamaged, and Collect reports the elf to tasks before releasing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Events.GameEvents;
using TouchScript.Hit;
using UnityEngine;

public class Elf : BaseItem, ITargetable
{
	[SerializeField] private tk2dSpriteAnimator _animator;
	
	private ITargetComponent _targetComponent;

	/// <summary>
	/// Reset to zero on every Initialize.
	/// </summary>
	public int ReceivedDamageCount;
	
	/// <summary>
	/// Set false in Initialize; while it is true, moves play no sound.
	/// </summary>
	public bool IsCollectable;
	
	public Elf()
	{
	}

	public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
		ItemInitializationType initializationType)
	{
		base.Initialize(coords, data, parent, initializationType);

		ReceivedDamageCount = 0;
		IsCollectable = false;
		
		ShowAppearance();
	}

	public override void Damage()
	{
		ReceiveDamage();
	}

	public override void DamageAsNear()
	{
		ReceiveDamage();
	}

	public void Collect()
	{
		EventPublisher.Publish<CheckTask>(new CheckTask(this, true));
		EventPublisher.Publish<ReleaseItem>(new ReleaseItem(this, 0));
	}

	public void Move(bool jump, ItemCoords coords, Action callback, bool collect = false)
	{
		StartCoroutine(MoveCoroutine(jump, coords, callback));
	}

	protected override void InitializeComponents()
	{
		base.InitializeComponents();

		_targetComponent = GetComponent<DefaultTargetComponent>();
		_targetComponent.Initialize();

		_properties = new Dictionary<ItemProperty, IItemProperty>
		{
			{ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()}
		};
	}
	
	private void ReceiveDamage()
	{
		ReceivedDamageCount++;
		EventPublisher.Publish<ItemDamaged>(new ItemDamaged(this, false, 0));
	}

	private void ShowAppearance()
	{
		_animator.Play();
	}

	private IEnumerator MoveCoroutine(bool jump, ItemCoords coords, Action callback)
	{
		var pos = _positionHelper.GetLocalPosition(coords, ItemType.Elf);
		// A jump first snaps to the cell at J + 1 in the current column, then tweens to the target
		// over 0.5 seconds.
		if (jump)
		{
			_transform.localPosition =
				_positionHelper.GetLocalPosition(new ItemCoords(Coords.I, Coords.J + 1), ItemType.Elf);
			_transform.DOLocalMove(pos, 0.5f);
		}
		else
		{
			_transform.localPosition = pos;
		}

		_animator.Play();
		if (!IsCollectable)
		{
			SoundController.Play(SoundType.g_elf_move);	
		}

		// Waits one full pass of the current clip before the callback; for example, 12 frames at
		// 24 fps wait 0.5 seconds.
		yield return new WaitForSeconds(_animator.CurrentClip.frames.Length / _animator.ClipFps);
		callback();
	}
}
