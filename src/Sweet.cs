/*
 * Runs a layered blocker whose Level counts down from MAX_LEVEL. At full level it shows a static
 * sprite. Below that it shows a Spine animation chosen from the number of layers lost. Each hit
 * lowers Level, plays the matching animation and publishes task and damage events, and the item
 * counts as destroyed once Level reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sweet : BaseItem, ITargetable, ISubstrateBlocker, IItemProperty
{
    private const int MAX_LEVEL = 5;

    private ITargetComponent _targetComponent;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _animator;
    [SerializeField]
    private tk2dSprite _sprite;
    [SerializeField]
    private SweetData _data;

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
        ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _data = data as SweetData;

        // For example, Level 3 gives 5 − 3 = 2 layers lost, so the animation named "1" plays.
        var isHide = _data.Level == MAX_LEVEL;
        SwitchObjectsState(!isHide);
        if (!isHide)
            PlayAnimationWithLevel(MAX_LEVEL - _data.Level);
    }

    #region IDamageable

    public override void Damage()
    {
        DealDamage();
    }

    public override void DamageAsNear()
    {
        DealDamage();
    }
    #endregion

    private void PlayAnimationWithLevel(int lvl)
    {
        // Names are zero-based: 1 layer lost plays "0" and 5 layers lost plays "4".
        _animator.state.SetAnimation(0, (lvl - 1).ToString(), false);
    }

    private void DealDamage()
    {
        // The first hit on a full-level sweet swaps the static sprite for the animator.
        if (!_animator.gameObject.activeSelf)
            SwitchObjectsState(true);

        // Pre-decrement: Level 1 becomes 0, plays "4" and marks the sweet destroyed.
        var lvl = --_data.Level;

        PlayAnimationWithLevel(MAX_LEVEL - lvl);

        var isDestroyed = lvl <= 0;

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
        // The 0.433 s value is passed along with the damage event.
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, isDestroyed, 0.433f));
        SoundController.Play(isDestroyed ? SoundType.g_sweet_destroy : SoundType.g_sweet_damage);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            {ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()},
            {ItemProperty.SubstrateBlocker, gameObject.GetInterface<ISubstrateBlocker>()},
        };
    }

    private void SwitchObjectsState(bool isAnimator)
    {
        _sprite.gameObject.SetActive(!isAnimator);
        _animator.gameObject.SetActive(isAnimator);
    }
}
