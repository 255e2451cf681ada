/*
 * Publishes a damage event for both kinds of damage, with false as the flag.
 */
using Events.GameEvents;

public class SpinnerCell : BaseItem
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
}
