/*
 * Colored elf item whose color drives both its color component and its Spine skin. Initialize
 * applies the ElfGirlData color through SetColor and resets the counters. Damage counts a hit and
 * publishes ItemDamaged, while DamageAsNear only publishes. Jump tweens to a cell while a jump
 * animation plays, then calls back after a fixed delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class ElfGirl : BaseItem, IColorable, ITargetable
{
	private IColorComponent _colorComponent;
	private ITargetComponent _targetComponent;
	
	[SerializeField] private SkeletonAnimation _skeletonAnimator;
	
	public int ReceivedDamageCount;
	
	public bool IsCollectable;

	public ElfGirl()
	{
	}

	public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
		ItemInitializationType initializationType)
	{
		base.Initialize(coords, data, parent, initializationType);

		Initialize(data);
	}

	public override void Damage()
	{
		ReceivedDamageCount++;
		EventPublisher.Publish<Events.GameEvents.ItemDamaged>(new Events.GameEvents.ItemDamaged(this, false, 0));
	}

	public override void DamageAsNear()
	{
		EventPublisher.Publish<Events.GameEvents.ItemDamaged>(new Events.GameEvents.ItemDamaged(this, false, 0));
	}

	public void Collect()
	{
		EventPublisher.Publish<Events.GameEvents.CheckTask>(new Events.GameEvents.CheckTask(this, true));
		EventPublisher.Publish<Events.GameEvents.ReleaseItem>(new Events.GameEvents.ReleaseItem(this, 0));
	}

	public void Jump(ItemCoords coords, Action callback)
	{
		StartCoroutine(MoveCoroutine(coords, callback));
	}

	public bool CanMakeCombination => _colorComponent.CanMakeCombination;
	public bool InvolvedInCombination => _colorComponent.InvolvedInCombination;
	public ItemColor Color => _colorComponent.Color;
	public void SetColor(ItemColor color)
	{
		_colorComponent.SetColor(color);
		// The skin name is the lowercased enum name, so the skeleton data must hold a skin with
		// that name; Initialize(true) rebuilds the skeleton to apply it.
		_skeletonAnimator.initialSkinName = color.ToString().ToLower();
		_skeletonAnimator.Initialize(true);
	}

	protected override void InitializeComponents()
	{
		base.InitializeComponents();

		_colorComponent = GetComponent<DefaultColorComponent>();
		_targetComponent = GetComponent<DefaultTargetComponent>();
		_targetComponent.Initialize();

		_properties = new Dictionary<ItemProperty, IItemProperty>
		{
			{ItemProperty.Colorable, gameObject.GetInterface<IColorable>()},
			{ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()}
		};
	}
	
	private void Initialize(BaseItemData baseData)
	{
		// Data must be ElfGirlData, because its Color is read immediately.
		var data = baseData as ElfGirlData;

		SetColor(data.Color);
		
		ReceivedDamageCount = 0;
		IsCollectable = false;
	}

	private IEnumerator MoveCoroutine(ItemCoords coords, Action callback)
	{
		var pos = _positionHelper.GetLocalPosition(coords, ItemType.ElfGirl);

		// A linear 0.6 second tween runs alongside a non-looping jump animation on track 0.
		_transform.DOLocalMove(pos, 0.6f).SetEase(Ease.Linear);
		_skeletonAnimator.state.SetAnimation(0, "jump", false);
		if (!IsCollectable)
		{
			SoundController.Play(SoundType.g_elf_move);	
		}

		// The 0.8 second wait outlasts the 0.6 second tween, so the callback runs after the elf
		// has landed.
		yield return new WaitForSeconds(0.8f);
		callback();
	}
	
	[Serializable]
	public class SpineSkin
	{
		public ItemColor Color;
		public SkeletonDataAsset SkeletonData;
	}
}
