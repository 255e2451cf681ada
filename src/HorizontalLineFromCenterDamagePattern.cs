using System.Collections.Generic;

public class HorizontalLineFromCenterDamagePattern : LineFromCenterDamagePattern
{
    public HorizontalLineFromCenterDamagePattern(LineExplosionFactory factory) : base(factory)
    {
    }

    protected override List<NodesPair> GetPairsFromNodes()
    {
        List<NodesPair> tempPairs = new List<NodesPair>();

        int centralParam = _params.CentralItem.Coords.I;

        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            List<DestroyNode> localNodes = new List<DestroyNode>();

            foreach (DestroyNode destroyNode in _params.Nodes)
            {
                BaseItem item = destroyNode.GetItem();

                if (item.Coords.I == centralParam - i || item.Coords.I == centralParam + i)
                {
                    localNodes.Add(destroyNode);
                }
            }

            if (localNodes.Count > 0)
            {
                NodesPair tempPair = new NodesPair();
                tempPair.FirstNode = localNodes[0];

                // Only the first two matches per distance are kept; any further node at the same
                // distance is skipped.
                if (localNodes.Count > 1)
                {
                    tempPair.SecondNode = localNodes[1];
                }

                tempPairs.Add(tempPair);
            }
        }

        return tempPairs;
    }

    protected override void CreateEffect(BaseItem item)
    {
        LineExplosion instance = _factory.GetInstance();
        // The effect is drawn 20 units nearer in Z than the item.
        instance.transform.position = item.transform.position.AddZ(-20);
        instance.Play(LineExplosionDirection.Horizontal, _factory.ReleaseInstance);
    }
}
