/*
 * Publishes a damage event for both kinds of damage, with false as the flag.
 */
using Events.GameEvents;

public class Hole : BaseItem
{
    /// <summary>
    /// Every hit publishes ItemDamaged with false, the value other items pass while they survive.
    /// </summary>
    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }
}
