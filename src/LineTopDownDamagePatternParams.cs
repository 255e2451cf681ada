/*
 * Holds only the node list for the top-down line pattern.
 */
using System.Collections.Generic;

public class LineTopDownDamagePatternParams : BaseDamagePatternParams
{
    public LineTopDownDamagePatternParams(List<DestroyNode> nodes)
    {
        Nodes = nodes;
    }
}
