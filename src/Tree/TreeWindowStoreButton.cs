/*
 * Store slot showing a decoration the player owns. Init restores the normal look and sets Kind,
 * which restyles the base sprites. It then shows a count for toys, or fades garlands and tinsels
 * that have none left. Pressing a toy publishes a picked event with the button's position.
 * Clicking a garland or tinsel publishes a picked event flagged by the remove label, then asks the
 * window to rebuild its store list.
 */
using Events.Tree;
using TreeData;
using UnityEngine;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeWindowStoreButton : TreeDecorWindowButton
    {
        [SerializeField] private TreeDecorationsWindow _window;
        private TreeDecorType _type;
        /// <summary>
        /// Full colour for available items; a half-grey, half-transparent colour for used-up
        /// garlands and tinsels.
        /// </summary>
        private static Color _whiteColor = new Color(1f, 1f, 1f, 1f);
        private static Color _fadeColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        [SerializeField] private TextMeshController _countTMC;
        [SerializeField] private GameObject _countGO;
        [SerializeField] private GameObject _removeLabel;

        public void Init(Tree17StoreItemData data)
        {
            // Buttons are reused across pages, so any earlier faded state is cleared first.
            Activate();
            Kind = data.Kind;
            _type = TreeUtils.TypeOf(Kind);
            switch (_type)
            {
                case TreeDecorType.Toy:
                    // The count shows only above one: 3 toys show "3", and a single toy shows no
                    // count.
                    var showCount = data.Count > 1;
                    _countGO.SetActive(showCount);
                    if (showCount)
                    {
                        _countTMC.SetText(data.Count);
                    }

                    break;
                case TreeDecorType.Top:
                    break;
                case TreeDecorType.Garland:
                case TreeDecorType.Tinsel:
                    _countGO.SetActive(false);
                    // Garlands and tinsels stay listed at zero and are shown faded with the remove
                    // label.
                    if (data.Count <= 0)
                    {
                        Deactivate();
                    }
                    break;
                default:
                    break;
            }
        }

        protected void Activate()
        {
            _sprite.color = _whiteColor;
            _removeLabel.SetActive(false);
        }

        protected void Deactivate()
        {
            _sprite.color = _fadeColor;
            _removeLabel.SetActive(true);
        }

        protected void BtnDown()
        {
            switch (_type)
            {
                case TreeDecorType.Toy:
                    EventPublisher.Publish(new TreeToyPicked(Kind, transform.position));
                    break;
            }
        }

        protected override void BtnClick()
        {
            switch (_type)
            {
                case TreeDecorType.Garland:
                    // The flag is true when the item is faded, that is, when its count was zero or
                    // less.
                    EventPublisher.Publish(new TreeGarlandPicked(Kind, _removeLabel.activeSelf));
                    if (_window != null && _window.gameObject != null)
                    {
                        // Rebuilds the store list so the faded state follows the change.
                        _window.RefreshLayout(true);
                    }
                    break;
                case TreeDecorType.Tinsel:
                    EventPublisher.Publish(new TreeTinselPicked(Kind, _removeLabel.activeSelf));
                    if (_window != null && _window.gameObject != null)
                    {
                        _window.RefreshLayout(true);
                    }
                    break;
                case TreeDecorType.Toy:
                    break;
                case TreeDecorType.Top:
                    break;
            }
        }
    }
}
