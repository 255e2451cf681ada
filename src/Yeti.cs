using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Events.GameEvents;
using UnityEngine;

/// <summary>
/// Blocker that walks to a neighbouring cell each turn. A direct hit collects it; a nearby hit only
/// reports damage that does not destroy it.
/// </summary>
public class Yeti : BaseItem, ITargetable
{
    private IIdleComponent _idle;
    private ITargetComponent _targetComponent;

    public YetiData Data { get; private set; }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        Initialize(data);
    }

    /// <summary>
    /// Used for yetis spawned by a lair: the yeti is stored at its target coords but placed at the
    /// lair until MoveOutOfLair.
    /// </summary>
    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);

        Initialize(data);
    }

    public override void Damage()
    {
        EventPublisher.Publish(new CheckTask(this));
        EventPublisher.Publish(new ItemDamaged(this, true));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    /// <summary>
    /// The blocker is already moved in the model by the caller, so only Coords and the view follow
    /// here.
    /// </summary>
    public void Move(ItemCoords coords, Action callback)
    {
        Coords = coords;

        StartCoroutine(MoveCoroutine(callback));
    }

    /// <summary>
    /// Coords already hold the target cell; the yeti walks there from the lair position it was
    /// spawned at.
    /// </summary>
    public void MoveOutOfLair(Action callback)
    {
        StartCoroutine(MoveCoroutine(callback));
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _idle = GetComponent<DefaultIdleComponent>();
        _idle.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }

    /// <summary>
    /// Data is set before the idle clip starts, since the idle component reads Data.Type for the
    /// "Yeti_<Type>_idle" name.
    /// </summary>
    private void Initialize(BaseItemData baseData)
    {
        Data = baseData as YetiData;

        _idle.PlayIdleAnimation();
    }

    /// <summary>
    /// Plays "Yeti_<Type>_move" and tweens to the cell over the clip length, then calls back once
    /// the yeti has landed.
    /// </summary>
    private IEnumerator MoveCoroutine(Action callback)
    {
        var pos = _positionHelper.GetLocalPosition(Coords, ItemType);

        SoundController.Play(SoundType.g_yeti_jump);
        var moveTime = _idle.PlayAnimation(ItemType + "_" + Data.Type + "_" + YetiAnimation.move);

        _transform.DOLocalMove(pos, moveTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(moveTime);

        SoundController.Play(SoundType.g_yeti_land);
        callback();
    }
}
