/*
 * Publishes a damage event for every node in the group at once and ends without yielding a frame.
 */
using System.Collections;
using GameEvents = Events.GameEvents;

public class SimpleDamagePattern : BaseDamagePattern
{
    private SimpleDamagePatternParams _params;

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as SimpleDamagePatternParams;
        _params.Nodes.ForEach(c => EventPublisher.Publish(new GameEvents.DealDamageToNode(c)));
        yield break;
    }
}
