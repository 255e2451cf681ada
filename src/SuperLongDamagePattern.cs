/*
 * Treats the first node as the source. It plays that item's explosion animation, waits 0.3
 * seconds, damages it, then sends a pooled fireball from its position to each other node. Each
 * fireball's arrival releases it, damages its target and lowers a counter, and the coroutine ends
 * once that counter reaches zero.
 */
using System.Collections;
using GameEvents = Events.GameEvents;
using UnityEngine;

public class SuperLongDamagePattern : BaseDamagePattern
{
    private SuperLongDamagePatternParams _params;
    private int _countItemsToDamage = 0;
    private SuperLongFireballFactory _factory;

    public SuperLongDamagePattern(SuperLongFireballFactory factory)
    {
        _factory = factory;
    }

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as SuperLongDamagePatternParams;
        // The first node is damaged directly, so only Count-1 arrivals are awaited, and a
        // single-node group gives 0 so the wait loop is skipped. Example: 5 nodes send 4
        // fireballs.
        _countItemsToDamage = _params.Nodes.Count - 1;

        BaseItem central = _params.Nodes[0].Item;
        ISuperable centralSuperable = central.GetSuperableProperty();

        centralSuperable.AnimateSuperLongExplosion();
        central.SetDamageSource(DamageSource.SuperLongExplosion);

        yield return new WaitForSeconds(0.3f);

        Vector3 fireballStartPosition = central.transform.position.AddZ(-30);
        
        EventPublisher.Publish(new GameEvents.DealDamageToNode(_params.Nodes[0]));

        for (int i = 1; i < _params.Nodes.Count; i++)
        {
            SuperLongFireball fireball = _factory.GetInstance();
            fireball.transform.position = fireballStartPosition;
            fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
        }

        while (_countItemsToDamage != 0)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
    {
        _factory.ReleaseInstance(fireball);
        EventPublisher.Publish(new GameEvents.DealDamageToNode(node));
        _countItemsToDamage--;
    }
}
