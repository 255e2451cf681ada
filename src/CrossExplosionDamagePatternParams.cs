using System.Collections.Generic;

/// <summary>
/// Params for the 3x3 blast; Nodes[0] holds the cross piece.
/// </summary>
public class CrossExplosionDamagePatternParams : BaseDamagePatternParams
{
    public CrossExplosionDamagePatternParams(List<DestroyNode> nodes)
    {
        Nodes = nodes;
    }
}
