/*
 * Shared base for the decoration window's slot buttons. Assigning Kind looks up the decoration's
 * data from the injected view and shows its icon. It then picks frame and count sprites whose
 * suffix depends on how the decoration is obtained. Last, it calls the SwitchKind hook so
 * subclasses can add their own per-kind setup. BtnClick is the overridable click hook.
 */
using UnityEngine;
using Zenject;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeDecorWindowButton : MonoBehaviour
    {
        [Inject] protected readonly TreeDecorDataView _view;
        [SerializeField] protected tk2dSprite _sprite;
        [SerializeField] protected tk2dSprite _frame;
        [SerializeField] protected tk2dSprite _count;
        [SerializeField] protected GameObject _countObj;
        /// <summary>
        /// Backing field for Kind; only the property setter refreshes the sprites, not a value set
        /// here in the inspector.
        /// </summary>
        [SerializeField] private TreeDecorKind _kind;

        private const string slot = "slot";
        private const string frame = "slotFrame";
        private const string count = "slotCount";
        private const string gld = "Gold";
        private const string ice = "Ice";
        private const string def = "Def";

        public TreeDecorKind Kind
        {
            get
            {
                return _kind;
            }
            // Sprite names are built by adding a style suffix: Pay2 or Pay4 gives "slotFrameGold"
            // and "slotCountGold", QuestOnly gives "slotFrameIce", and any other gain way gives
            // the Def variant.
            set
            {
                _kind = value;
                var data = _view.GetData(_kind);
                _sprite.SetSprite(data.IconSprite);
                switch (data.GainWay)
                {
                    case TreeDecorGainWay.QuestOnly:
                        _frame.SetSprite("slotFrame" + ice);
                        // The count sprite is optional; buttons without one only get their frame
                        // restyled.
                        if (_count != null)
                        {
                            _count.SetSprite("slotCount" + ice);
                        }
                        break;
                    case TreeDecorGainWay.Pay4:
                    case TreeDecorGainWay.Pay2:
                        _frame.SetSprite("slotFrame" + gld);
                        if (_count != null)
                        {
                            _count.SetSprite("slotCount" + gld);
                        }
                        break;
                    default:
                        _frame.SetSprite("slotFrame" + def);
                        if (_count != null)
                        {
                            _count.SetSprite("slotCount" + def);
                        }
                        break;
                }
                // Called last, so overrides see the icon and frame already set for the new kind.
                SwitchKind(_kind);
            }
        }

        /// <summary>
        /// Hook for per-kind setup in subclasses; the base does nothing.
        /// </summary>
        protected virtual void SwitchKind(TreeDecorKind kind)
        {
        }

        protected virtual void BtnClick()
        {
        }
    }
}
