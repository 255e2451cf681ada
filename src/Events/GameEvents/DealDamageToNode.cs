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

        /// <summary>
        /// Line blasts also pass the node of the blast's centre; nothing reads it.
        /// </summary>
        public DealDamageToNode(DestroyNode node, DestroyNode centerNode) : this(node)
        {
        }
    }
}
