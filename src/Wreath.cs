using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One quarter of a 2x2 wreath blocker. Any hit, direct or nearby, goes to the shared
/// WreathController, which lowers the level of all four parts together.
/// </summary>
public class Wreath : BaseItem, ITargetable
{
    private ITargetComponent _targetComponent;

    private WreathData _data;
    private WreathController _controller;

    public int Level { get { return _data.Level; } }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _data = data as WreathData;
    }

    /// <summary>
    /// All four parts are created from the same data object, so each part takes its own copy with
    /// its corner and the starting level, and joins the controller.
    /// </summary>
    public void Initialize(bool isTop, bool isLeft, WreathController controller)
    {
        _data = new WreathData(isTop, isLeft, _data.Level);

        _controller = controller;
        _controller.AddPart(this);
    }

    public override void Damage()
    {
        _controller.Damage(this);
    }

    public override void DamageAsNear()
    {
        _controller.Damage(this);
    }

    public void DecreaseLevel()
    {
        _data.Level--;
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }
}
