/*
 * Holds the node list, whose first two nodes are the combined items.
 */
using System.Collections.Generic;

public class TwoSuperLongDamagePatternParams : BaseDamagePatternParams
{
	public TwoSuperLongDamagePatternParams(List<DestroyNode> nodes)
	{
		Nodes = nodes;
	}
}
