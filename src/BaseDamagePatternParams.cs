using System.Collections.Generic;

/// <summary>
/// Input of a damage pattern: the nodes of the group. Each pattern has its own subclass.
/// </summary>
public class BaseDamagePatternParams
{
    public List<DestroyNode> Nodes;
}
