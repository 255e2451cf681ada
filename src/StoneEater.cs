/*
 * Places the stone eater's board part. On initialize it gives a copy of its data's task keys to
 * the injected controller, so the controller's removals leave Tasks unchanged. A damage call only
 * publishes an event.
 */
using System.Collections.Generic;
using Events.GameEvents;
using Zenject;

public class StoneEater : BaseItem
{
    [Inject]
    private readonly StoneEaterController _stoneEaterController;

    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false, 0f));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false, 0f));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _stoneEaterController.SetTasks(new List<string>((data as StoneEaterData).Tasks), this);
    }
}
