/*
 * Base for line patterns that damage nodes outward from a central item. A subclass orders the
 * nodes into pairs and supplies the visual effect, and DealDamage walks those pairs in order,
 * publishing one damage event per node. The coroutine finishes in the frame it starts, without
 * waiting on any animation.
 */
using System.Collections;
using System.Collections.Generic;
using GameEvents = Events.GameEvents;
using UnityEngine;
using Zenject;

public abstract class LineFromCenterDamagePattern : BaseDamagePattern
{
    protected struct NodesPair
    {
        public DestroyNode FirstNode;
        public DestroyNode SecondNode;
    }
    
    protected LineFromCenterDamagePatternParams _params;
    protected LineExplosionFactory _factory;

    protected List<NodesPair> _pairs = new List<NodesPair>();

    public LineFromCenterDamagePattern(LineExplosionFactory factory)
    {
        _factory = factory;
    }

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        // Subclasses read _params inside GetPairsFromNodes, so it must be set before that call.
        _params = @params as LineFromCenterDamagePatternParams;

        foreach (var nodesPair in GetPairsFromNodes())
        {
            // Only the first node's item plays the pair animation, and only when it has one.
            Animator pairEffect = nodesPair.FirstNode.GetItem().GetPairsEffect();
            pairEffect?.CrossFade("PairEffectAnimation", 0);

            DestroyNode centerItemHolder = new DestroyNode();
            centerItemHolder.Item = _params.CentralItem;
            CreateEffect(_params.CentralItem);

            // Only the first node of each pair gets a holder for the central item; the second node
            // is published with null.
            EventPublisher.Publish(new GameEvents.DealDamageToNode(nodesPair.FirstNode, centerItemHolder));

            if (nodesPair.SecondNode != null)
            {
                EventPublisher.Publish(new GameEvents.DealDamageToNode(nodesPair.SecondNode, null));
            }
        }

        yield break;
    }

    protected abstract List<NodesPair> GetPairsFromNodes();

    protected abstract void CreateEffect(BaseItem item);
}
