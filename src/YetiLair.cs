using Events.GameEvents;

/// <summary>
/// Cell item marking a yeti generator; damage in any form only reports the hit, with the lair not
/// destroyed.
/// </summary>
public class YetiLair : BaseItem
{
    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }
}
