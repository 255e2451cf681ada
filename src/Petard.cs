/*
 * A colored bomb-like item with a visible countdown, built from move, color, select, target and
 * hint components that the public members forward to. Both Initialize overloads run the private
 * Initialize, which applies color, timer text and graphics from PetardData. Damage always destroys
 * it, and its super type is fixed at Simple, so any other super type is handed off through a
 * Superate event. The super long animation calls throw.
 */
using Zenject;

public class Petard: BaseItem, IMovable, IColorable, ISelectable, ISuperable, ITargetable, IHintable, IMixerable
{
    [UnityEngine.SerializeField]
    private tk2dSprite _sprite;
    [UnityEngine.SerializeField]
    private TextMeshController _timer;
    [UnityEngine.SerializeField]
    private PetardData _data;
    
    private IMoveComponent _moveComponent;
    private IColorComponent _colorComponent;
    private ISelectComponent _selectComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;

    /// <summary>
    /// The countdown value; DecreaseTimer and IncreaseTimer change it and refresh the on-screen
    /// text at the same time.
    /// </summary>
    public int Timer { get { return _data.Timer; } }

    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        Initialize(data);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, UnityEngine.Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
        Initialize(data);
    }

    public override void Damage()
    {
        DamageSource = DamageSource.Default;

        // Any direct hit publishes the destroyed flag, so a petard never survives one.
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true));

        // Because SuperType is fixed at Simple, CheckTask is published on every Damage.
        if(SuperType == SuperType.Simple)
            EventPublisher.Publish(new Events.GameEvents.CheckTask(this));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public void DecreaseTimer()
    {
        _data.Timer -= 1;
        _timer.SetText(_data.Timer.ToString());
    }

    public void IncreaseTimer(int value)
    {
        _data.Timer += value;
        _timer.SetText(_data.Timer.ToString());
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public bool CanMakeCombination { get { return _colorComponent.CanMakeCombination; } }
    public bool InvolvedInCombination { get { return _colorComponent.InvolvedInCombination; } }
    public ItemColor Color { get { return _colorComponent.Color; } }

    /// <summary>
    /// Each color change refreshes the sprite, whose name comes from the new color.
    /// </summary>
    public void SetColor(ItemColor color)
    {
        _colorComponent.SetColor(color);
        RefreshGraphics();
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    public SuperType SuperType { get { return SuperType.Simple; } }

    /// <summary>
    /// Simple requests return at once, which covers the call made during initialization. Any other
    /// type is published as a Superate event for other code to handle.
    /// </summary>
    public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
    {
        if (superType == SuperType.Simple)
            return;

        EventPublisher.Publish(new Events.GameEvents.Superate(this, superType));
    }

    /// <summary>
    /// A petard has no super long explosion, and calling this throws.
    /// </summary>
    public void AnimateSuperLongExplosion()
    {
        throw new System.Exception("PETARD: AnimateSuperLongExplosion()");
    }

    public void AnimateTwoSuperLongCombination(BaseItem secondItem)
    {
        throw new System.Exception("PETARD: AnimateTwoSuperLongCombination(" + secondItem.ItemType + ")");
    }

    public void StartHint(bool forTutor = false)
    {
        _hintComponent.StartHint(forTutor);
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    /// <summary>
    /// The explicit IMixerable implementation sends moves to the same move component as the public
    /// Move.
    /// </summary>
    void IMixerable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    /// <summary>
    /// Shared by both initialization paths once the base class has placed the item.
    /// </summary>
    private void Initialize(BaseItemData data)
    {
        _data = data as PetardData;

        SetColor(_data.Color);
        _timer.SetText(_data.Timer);
        SetSuperType(SuperType.Simple, SuperTypeSetReason.Initialize);
        RefreshGraphics();
    }

    private void RefreshGraphics()
    {
        // The sprite name is the item type and color names joined by an underscore.
        _sprite.SetSprite(ItemType + "_" + Color);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();
        _colorComponent = GetComponent<DefaultColorComponent>();
        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();
        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();
        _hintComponent = GetComponent<DefaultHintComponent>();

        // Maps each ItemProperty to the interface this item exposes for it, so callers can look up
        // capabilities by key.
        _properties = new System.Collections.Generic.Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() },
        };
    }
}
