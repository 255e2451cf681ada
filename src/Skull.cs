/*
 * A skull item whose sprite is chosen from its SkullData type at initialization. Any type other
 * than Purple, Yellow or Green throws. Both kinds of damage only publish a non-destroying
 * ItemDamaged event.
 */
using System;
using Zenject;

public class Skull: BaseItem, ITargetable
{
    [UnityEngine.SerializeField] private tk2dSprite _mainGraphics;

    private SkullData _skullData;

    public Skull()
    {
        // ItemType is set here rather than in Initialize.
        ItemType = ItemType.Skull;
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _skullData = (SkullData) data;

        // Purple, Yellow and Green map to sprites "Skull1", "Skull2" and "Skull3".
        switch (_skullData.SkullType)
        {
            case SkullType.Purple:
                _mainGraphics.SetSprite("Skull1");
                break;
            case SkullType.Yellow:
                _mainGraphics.SetSprite("Skull2");
                break;
            case SkullType.Green:
                _mainGraphics.SetSprite("Skull3");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public override void Damage()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }
}
