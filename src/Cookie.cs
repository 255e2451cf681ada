/*
 * A cookie item that can move, be selected, targeted, hinted and mixed, handing each action to a
 * component on the same object. Initialization stores the cookie data and shows the static sprite
 * for its type. A direct or nearby hit hides the sprite, plays an explosion clip and, after a
 * short wait, publishes task, damage and level-change events. The two Move implementations differ
 * only in sound: a fall plays one, a mixer move is silent.
 */
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public class Cookie : BaseItem, IMovable, ISelectable, ITargetable, IHintable, IMixerable, IItemProperty
{
    public CookieType Type { get { return _data.Type; } }

    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private tk2dSpriteAnimator _animator;

    private IMoveComponent _moveComponent;
    private ISelectComponent _selectComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;
    
    [SerializeField] private CookieData _data;

    public override void Damage()
    {
        StartCoroutine(Destroy());
    }

    public override void DamageAsNear()
    {
        StartCoroutine(Destroy());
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

    void IMovable.Move(MoveInfo moveInfo)
    {
        SoundController.Play(SoundType.g_cookie_fall);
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

    void IMixerable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

	protected override void InitializeComponents()
    {
        base.InitializeComponents();

		_moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();
		
        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        // The hint component is only fetched here, not initialized like the other three.
        _hintComponent = GetComponent<DefaultHintComponent>();

        // Lets callers look up a capability by ItemProperty and get this object's own
        // implementation; Mixerable is registered alongside the other four.
        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() }
        };
    }

    private IEnumerator Destroy()
    {
        _sprite.gameObject.SetActive(false);
        _animator.gameObject.SetActive(true);

        // The clip name is the item type followed by _explode.
        _animator.Play(ItemType + "_explode");
        SoundController.Play(SoundType.g_cookie_damage);
        
        // The 0.2 second wait lets the explosion start playing before listeners are told the
        // cookie was damaged.
        yield return new WaitForSeconds(0.2f);
        EventPublisher.Publish(new CheckTask(this));
        EventPublisher.Publish(new ItemDamaged(this, true, 0.4f));
        EventPublisher.Publish(new ItemLevelChanged());
    }

    private void Initialize(BaseItemData data)
    {
        // data must be CookieData: the as cast gives null otherwise, and reading _data.Type below
        // would throw.
        _data = data as CookieData;
        // Shows the sprite and hides the animator, undoing the state Destroy leaves behind, so an
        // object initialized again looks correct.
        _sprite.gameObject.SetActive(true);
        _animator.gameObject.SetActive(false);

        // The sprite name is the item type, an underscore and the cookie type as an integer; a
        // type with value 2 gives the item type followed by _2.
        _sprite.SetSprite(ItemType + "_" + (int)_data.Type);
    }
	
	
}
