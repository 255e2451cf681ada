/*
 * Represents a colored board piece whose behavior is split across sibling components.
 * InitializeComponents fetches the move, color, select, super, target and hint components from the
 * same GameObject and builds the property map. The interface members here only forward to those
 * components. Initialization reads the tile data, applies its color and super type, and refreshes
 * graphics through the super component. Damage picks an effect by the current damage source,
 * resets the source, and publishes damage and task-check events.
 */
using System.Collections.Generic;
using GameEvents = Events.GameEvents;
using UnityEngine;
using Zenject;

public class Tile : BaseItem, IMovable, IColorable, ISelectable, ISuperable, ITargetable, IHintable, IMixerable {
    #region Fields

    /// <summary>
    /// Used only by Damage, which asks it for an explosion when the damage source is Default.
    /// </summary>
    [Inject] IExplosionsFactory _explosionsFactory;

    IMoveComponent _moveComponent;
    [SerializeField] IColorComponent _colorComponent;
    ISelectComponent _selectComponent;
    [SerializeField] ISuperComponent _superComponent;
    ITargetComponent _targetComponent;
    IHintComponent _hintComponent;

    #endregion

    #region Properties

    public TileData TileData { get; private set; }

    #endregion

    #region Overrides

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType) {
        base.Initialize(coords, data, parent, initializationType);
        
        // Both initialization entry points end in the same private Initialize, so color and super
        // type are applied the same way whether the position comes from coords or is passed in.
        Initialize(data);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position) {
        base.InitializeWithPosition(coords, data, parent, position);
        
        Initialize(data);
    }

    public override void Damage() {
        // Only a Default source creates an explosion; a Super source and any other value create
        // none here.
        switch (DamageSource) {
            case DamageSource.Default:
                _explosionsFactory.CreateExplosion(this);
                break;
                
            case DamageSource.Super:
                break;
                
            default:
                break;
        }
            
        // Resetting to Default means the next Damage call explodes unless the source is set again
        // before it.
        DamageSource = DamageSource.Default;
        
        // Damage publishes this event with true and DamageAsNear publishes it with false, so
        // listeners can tell the two cases apart.
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, true));
        EventPublisher.Publish(new GameEvents.CheckTask(this));
    }

    public override void DamageAsNear() {
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, false));
    }

    #region IMovable

    /// <summary>
    /// IMovable and IMixerable both declare Move with the same signature, so each is implemented
    /// explicitly and both route to the one move component.
    /// </summary>
    void IMovable.Move(MoveInfo moveInfo) {
        _moveComponent.Move(moveInfo);
    }

    #endregion

    #region IColorable

    public bool CanMakeCombination => _colorComponent.CanMakeCombination;
    public bool InvolvedInCombination => _colorComponent.InvolvedInCombination;
    public ItemColor Color => _colorComponent.Color;

    /// <summary>
    /// Every color change also refreshes graphics, which goes through the super component, so that
    /// component must already be assigned.
    /// </summary>
    public void SetColor(ItemColor color) {
        _colorComponent.SetColor(color);
        
        RefreshGraphics();
    }

    #endregion

    #region ISelectable

    public void Select(bool value) {
        _selectComponent.Select(value);
    }

    #endregion

    #region ISuperable

    public SuperType SuperType => _superComponent.SuperType;

    public void SetSuperType(SuperType superType, SuperTypeSetReason setReason) {
        _superComponent.SetSuperType(superType, setReason);
    }

    public void AnimateSuperLongExplosion() {
        _superComponent.AnimateSuperLongExplosion();
    }

    public void AnimateTwoSuperLongCombination(BaseItem secondItem) {
        _superComponent.AnimateTwoSuperLongCombination(secondItem);
    }

    #endregion

    #region IHintable

    public void StartHint(bool forTutor = false) {
        _hintComponent.StartHint(forTutor);
    }

    public void StopHint() {
        _hintComponent.StopHint();
    }

    #endregion

    #region IMixerable

    void IMixerable.Move(MoveInfo moveInfo) {
        _moveComponent.Move(moveInfo);
    }

    #endregion

    #endregion

    #region Methods

    void Initialize(BaseItemData data) {
        // The as cast gives null for data that is not a TileData, and the next line then throws a
        // NullReferenceException, so callers must pass TileData.
        TileData = data as TileData;
        
        SetColor(TileData.Color);
        SetSuperType(TileData.SuperType, SuperTypeSetReason.Initialize);
        
        // SetColor already refreshed once, but before the super type was set; this second refresh
        // draws the tile with its new super type as well.
        RefreshGraphics();
    }
    
    void RefreshGraphics() {
        _superComponent.RefreshGraphics();
    }

    #region Override

    /// <summary>
    /// Every forwarding member dereferences a field assigned here, so this must run before they are
    /// used. The color and hint components are only fetched, while the others also get their
    /// Initialize call.
    /// </summary>
    protected override void InitializeComponents() {
        base.InitializeComponents();

        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();
        
        _colorComponent = GetComponent<DefaultColorComponent>();
        
        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _superComponent = GetComponent<DefaultSuperComponent>();
        _superComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _hintComponent = GetComponent<DefaultHintComponent>();

        // Maps each item property to the matching interface looked up on this GameObject, so other
        // code can query the tile by property instead of by concrete type.
        _properties = new Dictionary<ItemProperty, IItemProperty> {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Superable, gameObject.GetInterface<ISuperable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() }
        };
    }

    #endregion

    #endregion
}
