/*
 * Publishes a damage event for both kinds of damage, with false as the flag. Initialization adds
 * nothing to the base.
 */
using Events.GameEvents;

public class RoundedHole : BaseItem
{
    public override void Damage()
    {
        // Publishes false, the flag value other items pass while they survive.
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    /// <summary>
    /// Only forwards to the base initialization.
    /// </summary>
    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
    }
}
