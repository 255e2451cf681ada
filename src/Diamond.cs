/*
 * A diamond item that moves, is selected, targeted and hinted through components on its object,
 * and plays an idle animation once initialized. A direct hit publishes damage and task events at
 * once, plays a sound and starts the destroy clip. A nearby hit only publishes a damage event with
 * false.
 */
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public class Diamond : BaseItem, IHintable, ISelectable, IMovable, ITargetable, IItemProperty
{
    private IIdleComponent _idle;
    private IMoveComponent _moveComponent;
    private ISelectComponent _selectComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;

    private Coroutine _idleCoroutine;

    public override void Damage()
    {
        // The coroutine only waits out the clip length returned by PlayAnimation; the events below
        // go out right away without waiting for it.
        StartCoroutine(DestroyCoroutine());
        EventPublisher.Publish(new ItemDamaged(this, true));
        EventPublisher.Publish(new CheckTask(this));
        SoundController.Play(SoundType.g_diamond_damage);
    }

    private IEnumerator DestroyCoroutine()
    {
        yield return new WaitForSeconds(_idle.PlayAnimation(ItemType + "_destroy"));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        // Relies on _idle having already been set by InitializeComponents.
        _idle.PlayIdleAnimation();
    }
    
    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
        _idle.PlayIdleAnimation();
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }
    
    public void StartHint(bool forTutor = false)
    {
        _hintComponent.StartHint(forTutor);
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        // The idle component is initialized first so the animation calls above can use it.
        _idle = GetComponent<DefaultIdleComponent>();
        _idle.Initialize();

        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();
		
        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        // Only fetched, not initialized like the others.
        _hintComponent = GetComponent<DefaultHintComponent>();

        // Mixerable is not registered, so four properties can be looked up.
        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() }
        };
    }
}
