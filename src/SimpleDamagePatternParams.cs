/*
 * Holds only the node list for the simple damage pattern.
 */
using System.Collections.Generic;

public class SimpleDamagePatternParams : BaseDamagePatternParams
{
    public SimpleDamagePatternParams(List<DestroyNode> nodes)
    {
        Nodes = nodes;
    }
}
