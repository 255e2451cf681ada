/*
 * Converts the 2D trigger contacts of one toy into its CState. Touching the tree collider gives
 * OnTree. Touching a store button's remove collider gives OverRemoveBtn and records that button.
 * Any other contact, or any exit, gives OutsideTheTree.
 */
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeToyTrigger : MonoBehaviour
    {
        [Inject]
        private TreeView _view;
        [SerializeField]
        private TreeDraggableToy _toy;

        private void OnTriggerEnter2D(Collider2D cldr)
        {
            UpdateToyColliderState(cldr, true);
        }

        private void OnTriggerStay2D(Collider2D cldr)
        {
            UpdateToyColliderState(cldr, true);
        }

        private void OnTriggerExit2D(Collider2D cldr)
        {
            UpdateToyColliderState(cldr, false);
        }

        /// <summary>
        /// The tree collider is checked before the buttons. An exit from any collider sets
        /// OutsideTheTree even if the tree is still overlapped; the next stay callback sets it
        /// back.
        /// </summary>
        private void UpdateToyColliderState(Collider2D cldr, bool inside)
        {
            if (inside)
            {
                if (cldr == _view.TreeCollider)
                {
                    _toy.CState = ColliderState.OnTree;
                    return;
                }

                foreach (TreeStoreButton _btn in _view.StoreButtons)
                {
                    if (cldr == _btn.RemoveCldr)
                    {
                        _toy.CState = ColliderState.OverRemoveBtn;
                        _toy.RemoveBtn = _btn;
                        return;
                    }
                }
            }
            _toy.CState = ColliderState.OutsideTheTree;
        }
    }
}
