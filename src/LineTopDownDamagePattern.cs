/*
 * Publishes a damage event for each node in list order, with no animation or waiting, so the
 * coroutine ends in the frame it starts.
 */
using System.Collections;
using DG.Tweening;
using GameEvents = Events.GameEvents;
using UnityEngine;

public class LineTopDownDamagePattern : BaseDamagePattern
{
    private LineTopDownDamagePatternParams _params;

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as LineTopDownDamagePatternParams;

        foreach (DestroyNode node in _params.Nodes)
        {
            EventPublisher.Publish(new GameEvents.DealDamageToNode(node));
        }

        yield break;
    }
}
