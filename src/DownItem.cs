/*
 * An item that moves, is selected and hinted through components, and shows a sprite chosen by its
 * data type. Direct or nearby damage only publishes a damage event with false and leaves the item
 * in place. Collect plays a sound, publishes a task check, then asks for the item to be released.
 */
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public class DownItem : BaseItem, IMovable, ISelectable, IHintable, IItemProperty
{
    private IMoveComponent _moveComponent;
    private ISelectComponent _selectComponent;
    private IHintComponent _hintComponent;

    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private DownItemData _data;

    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        Initialize(data);
    }
    
    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
        Initialize(data);
    }

    public void Collect()
    {
        SoundController.Play(SoundType.g_downitem_collect);
        EventPublisher.Publish(new CheckTask(this));
        EventPublisher.Publish(new ReleaseItem(this));
    }

    public void StartHint(bool forTutor = false)
    {
        _hintComponent.StartHint(forTutor);
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }
	
	public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    private void Initialize(BaseItemData data)
    {
        // data must be DownItemData; the cast gives null otherwise and the next line throws.
        _data = data as DownItemData;
        // The sprite name is the item type, an underscore and the string form of the data type.
        _sprite.SetSprite(ItemType + "_" + _data.Type);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        // Only fetched, not initialized like the move and select components.
        _hintComponent = GetComponent<DefaultHintComponent>();

        // Lists Movable, Selectable, Targetable and Hintable; the value stored for each comes from
        // GetInterface on this object.
        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() }
        };
    }
}
