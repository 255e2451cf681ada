/*
 * Holds the nodes to damage and the item they move toward before damage.
 */
using System.Collections.Generic;

public class MoveToCenterDamagePatternParams : BaseDamagePatternParams
{
    public BaseItem Center;

    public MoveToCenterDamagePatternParams(List<DestroyNode> nodes, BaseItem center)
    {
        Nodes = nodes;
        Center = center;
    }
}
