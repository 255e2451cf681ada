/*
 * Holds the node list, whose first node is the exploding item.
 */
using System.Collections.Generic;

public class SuperLongDamagePatternParams : BaseDamagePatternParams
{
    public SuperLongDamagePatternParams(List<DestroyNode> nodes)
    {
        Nodes = nodes;
    }
}
