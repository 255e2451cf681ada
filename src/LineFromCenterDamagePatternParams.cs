/*
 * Carries the nodes of a line group plus the item the line spreads from.
 */
using System.Collections.Generic;

public class LineFromCenterDamagePatternParams : BaseDamagePatternParams
{
    public BaseItem CentralItem;

    public LineFromCenterDamagePatternParams(BaseItem centralItem, List<DestroyNode> nodes)
    {
        CentralItem = centralItem;
        Nodes = nodes;
    }
}
