/*
 * Uses the same pairing and damage flow as the horizontal pattern, but distances are measured on
 * the J coordinate and the effect is a vertical line explosion.
 */
using System.Collections.Generic;

public class VerticalLineFromCenterDamagePattern : LineFromCenterDamagePattern
{
    public VerticalLineFromCenterDamagePattern(LineExplosionFactory factory) : base(factory)
    {
    }

    /// <summary>
    /// For each distance 0 to FIELD_SIZE-1, collects the nodes whose J is the centre minus or plus
    /// that distance, keeps at most the first two found as a pair, and skips distances with no
    /// nodes. Example: centre J=2 with nodes at J 0,2,3 gives the pairs (2), (3), (0).
    /// </summary>
    protected override List<NodesPair> GetPairsFromNodes()
    {
        List<NodesPair> tempPairs = new List<NodesPair>();

        int centralParam = _params.CentralItem.Coords.J;

        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            List<DestroyNode> localNodes = new List<DestroyNode>();

            foreach (DestroyNode destroyNode in _params.Nodes)
            {
                BaseItem item = destroyNode.GetItem();

                if (item.Coords.J == centralParam - i || item.Coords.J == centralParam + i)
                {
                    localNodes.Add(destroyNode);
                }
            }

            if (localNodes.Count > 0)
            {
                NodesPair tempParam = new NodesPair();
                tempParam.FirstNode = localNodes[0];

                if (localNodes.Count > 1)
                {
                    tempParam.SecondNode = localNodes[1];
                }

                tempPairs.Add(tempParam);
            }
        }

        return tempPairs;
    }

    protected override void CreateEffect(BaseItem item)
    {
        LineExplosion instance = _factory.GetInstance();
        instance.transform.position = item.transform.position.AddZ(-30);
        instance.Play(LineExplosionDirection.Vertical, _factory.ReleaseInstance);
    }
}
