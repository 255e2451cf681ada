/*
 * Maps a destroy group's type to one damage pattern, creates that pattern and its matching params
 * object through the Zenject instantiator, and yields on the pattern's DealDamage coroutine
 * (passed through Execute), so this coroutine continues only after it. A type with no case here
 * only logs an error, so no damage is dealt for that group.
 */
using System.Collections;
using System.Collections.Generic;
using Zenject;

public class DamagePatternsController
{
    /// <summary>
    /// Creates a new pattern on each call, so the fields a pattern sets during DealDamage, such as
    /// its params or counters, are not shared between groups.
    /// </summary>
    private readonly IInstantiator _instantiator;

    public DamagePatternsController(IInstantiator instantiator)
    {
        _instantiator = instantiator;
    }

    public IEnumerator DealDamage(DestroyGroup group)
    {
        DestroyGroupType type = group.DestroyGroupType;

        switch (type)
        {
            case DestroyGroupType.MoveToCenter:
                // The group's ItemChangedSuperType is passed as the Center that the nodes move
                // toward.
                var moveToCenterDamagePattern = _instantiator.Instantiate<MoveToCenterDamagePattern>();
                yield return moveToCenterDamagePattern.DealDamage(new MoveToCenterDamagePatternParams(group.Nodes, group.ItemChangedSuperType))
                    .Execute();
                break;
            case DestroyGroupType.LineTopDown:
                var lineTopDownDamagePattern = _instantiator.Instantiate<LineTopDownDamagePattern>();
                yield return lineTopDownDamagePattern.DealDamage(new LineTopDownDamagePatternParams(group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.HorizontalLineFromCenter:
                var horizontalLineFromCenterDamagePattern = _instantiator.Instantiate<HorizontalLineFromCenterDamagePattern>();
                // The first node's item is used as the line's centre, so both line-from-centre
                // cases need at least one node in the group.
                yield return horizontalLineFromCenterDamagePattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.VerticalLineFromCenter:
                var verticalLineFromCenterDamagePattern = _instantiator.Instantiate<VerticalLineFromCenterDamagePattern>();
                yield return verticalLineFromCenterDamagePattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.SuperLong:
                var superLongDamagePattern = _instantiator.Instantiate<SuperLongDamagePattern>();
                yield return superLongDamagePattern.DealDamage(new SuperLongDamagePatternParams(group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.TwoSuperLong:
                var twoSuperLongDamagePattern = _instantiator.Instantiate<TwoSuperLongDamagePattern>();
                yield return twoSuperLongDamagePattern.DealDamage(new TwoSuperLongDamagePatternParams(group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.CrossExplosion:
                var crossExplosionDamagePattern = _instantiator.Instantiate<CrossExplosionDamagePattern>();
                yield return crossExplosionDamagePattern.DealDamage(new CrossExplosionDamagePatternParams(group.Nodes))
                    .Execute();
                break;
            case DestroyGroupType.Simple:
                var simpleDamagePattern = _instantiator.Instantiate<SimpleDamagePattern>();
                yield return simpleDamagePattern.DealDamage(new SimpleDamagePatternParams(group.Nodes))
                    .Execute();
                break;
            // For an unhandled type the coroutine ends after logging, and nothing is published for
            // the group's nodes.
            default:
                UnityEngine.Debug.LogError($"No implementation for {group.DestroyGroupType}");
                break;
        }
    }
}
