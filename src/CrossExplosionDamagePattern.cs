using System.Collections;
using GameEvents = Events.GameEvents;
using UnityEngine;

/// <summary>
/// Plays the square blast over the cross piece and damages the whole 3x3 block at once; the effect
/// goes back to its pool when its clip has played.
/// </summary>
public class CrossExplosionDamagePattern : BaseDamagePattern
{
    private CrossExplosionDamagePatternParams _params;
    private readonly SquareExplosionFactory _factory;

    public CrossExplosionDamagePattern(SquareExplosionFactory factory)
    {
        _factory = factory;
    }

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as CrossExplosionDamagePatternParams;

        Animator effect = _factory.GetInstance();
        effect.transform.position = _params.Nodes[0].GetItem().transform.position.AddZ(-20);
        effect.Play("Cross_explode");

        _params.Nodes.ForEach(c => EventPublisher.Publish(new GameEvents.DealDamageToNode(c)));

        yield return new WaitForSeconds(0.3f);
        _factory.ReleaseInstance(effect);
    }
}
