using UnityEngine;

namespace Events.GameEvents
{
    /// <summary>
    /// Asks for damage on the given node.
    /// </summary>
    public class DealDamageToNode
    {
        #region Variables

        public DestroyNode Node
        {
            get;
            private set;
        }

        #endregion

        public DealDamageToNode(DestroyNode node)
        {
            Node = node;
        }
    }
}
