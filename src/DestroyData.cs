/*
 * Data model for one destroy pass. DestroyData holds groups, a group holds nodes, and each node is
 * either one item or a nested group. Substrate items to damage are kept beside them.
 */
using System.Collections.Generic;
public class DestroyData
{
    public List<DestroyGroup> Groups = new List<DestroyGroup>();
}

public class DestroyGroup
{
    public BaseItem ItemChangedSuperType;
    public SuperType TargetSuperType;
    public DestroyGroupType DestroyGroupType;

    public List<BaseItem> BackItems = new List<BaseItem>();
    public List<DestroyNode> Nodes= new List<DestroyNode>();

    public DestroyGroup(SuperType targetSuperType, DestroyGroupType destroyGroupType)
    {
        TargetSuperType = targetSuperType;
        DestroyGroupType = destroyGroupType;
    }
}

public class DestroyNode
{
    public DestroyNodeType NodeType;
    public BaseItem Item;
    public DestroyGroup Group;

    public List<BaseItem> BackItems = new List<BaseItem>();

    /// <summary>
    /// For a group node, the first nested node holds the super item that set the group off.
    /// </summary>
    public BaseItem GetItem()
    {
        if (NodeType == DestroyNodeType.Item)
            return Item;

        return Group.Nodes[0].Item;
    }
}
