/*
 * A tree store button that switches between a store mode and a remove mode by enabling one of its
 * two colliders and changing its localized label. It destroys the dragged toys passed to Remove.
 */
using UnityEngine;
using Zenject;

namespace Tree
{
    [RequireComponent(typeof(Collider2D))]
    public class TreeStoreButton : MonoBehaviour
    {
        [Inject]
        private TreeController _treeController;

        [SerializeField]
        private Transform _tf;

        [SerializeField]
        private Vector3 _initialPosition;

        [SerializeField]
        private Vector2 _buttonSize;

        [SerializeField]
        private GUILocalizedText _label;

        [SerializeField]
        private Collider2D _removeCldr;

        [SerializeField]
        private Collider _buttonCldr;

        public Collider2D RemoveCldr
        {
            get { return _removeCldr; }
        }

        /// <summary>
        /// Store mode enables the 3D button collider and disables the 2D remove collider; remove
        /// mode does the reverse, so only one of them takes input. Any other value changes nothing.
        /// </summary>
        public void SwitchMode(TreeStoreButtonMode mode)
        {
            switch (mode)
            {
                case TreeStoreButtonMode.StoreMode:
                    _removeCldr.enabled = false;
                    _buttonCldr.enabled = true;
                    _label.Element = LangElement.Tree_Store;
                    break;
					
                case TreeStoreButtonMode.RemoveMode:
                    _removeCldr.enabled = true;
                    _buttonCldr.enabled = false;
                    _label.Element = LangElement.Tree_RemoveToy;
                    break;
					
                default:
                    break;
            }
        }

        /// <summary>
        /// Destroys the toy's whole game object. The method is virtual, so a subclass may replace
        /// it.
        /// </summary>
        public virtual void Remove(TreeDraggableToy script)
        {
            Destroy(script.gameObject);
        }
    }
}
