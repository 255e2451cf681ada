/*
 * Shows the decorations window in the layout chosen by its params, and pages a fixed set of
 * buttons over a list of decorations. Initialize activates the matching layout object and builds
 * the list of owned store items not already on the tree. For the shop layout it also builds a list
 * of buyable decorations, then it computes the last page. ScrollLeft and ScrollRight move the
 * page, and RefreshLayout redraws the visible buttons and arrows. Store buttons call
 * RefreshLayout(true) to rebuild the store list after a garland or tinsel changes.
 */
using System.Collections.Generic;
using System.Linq;
using Extensions;
using TreeData;
using Windows;
using Zenject;
using UnityEngine;

namespace Tree
{

    public class TreeDecorationsWindow : BaseWindow
    {
        [Inject] protected readonly TreeDecorDataView _view;
        [Inject] protected readonly ITree17DataController _dataController;
        [Inject] protected readonly TreeDecorationsController _decorController;
        [SerializeField] private GUILocalizedText _windowTitle;
        [SerializeField] private GUILocalizedText _message;
        [SerializeField] private List<LayoutPair> Layouts;
        [SerializeField] private TreeDecorWindowStoreLayoutView _storeView;
        [SerializeField] private TreeDecorWindowCheatsLayoutView _cheatsView;
        /// <summary>
        /// Zero-based current page; the arrows are hidden at either end, so scrolling keeps it
        /// within 0 to _maxPage.
        /// </summary>
        private int _page;
        /// <summary>
        /// Number of buttons in the active layout; set in Initialize and used as the page length.
        /// </summary>
        private int _pageSize = -1;
        private int _maxPage;
        private List<Tree17StoreItemData> _freeStoreItems;
        /// <summary>
        /// Types the shop drops once a store item of the same kind is marked gained.
        /// </summary>
        private List<TreeDecorType> _singles = new List<TreeDecorType> { TreeDecorType.Garland, TreeDecorType.Tinsel };
        private TreeToyWindowParams _params;
        [SerializeField] private TreeDecorWindowShopLayoutView _shopView;
        private List<TreeToyData> _shopData;

        /// <summary>
        /// Layouts must hold an entry for the requested layout, or the lookup below returns null.
        /// Every layout object is hidden first so that only the chosen one stays active.
        /// </summary>
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as TreeToyWindowParams;
            IsShowCoinsPanelInGame = _params.IsShowCoinsPanelInGame;
            foreach (var pair in Layouts)
            {
                pair.GameObject.SetActive(false);
            }

            var layoutPair = Layouts.FirstOrDefault(l => l.Layout == _params.Layout);
            layoutPair.GameObject.SetActive(true);
            _windowTitle.Element = layoutPair.Title;
            _message.Element = layoutPair.Message;
            _page = 0;

            // Store data is built for every layout because the shop list is filtered against it.
            PrepareStoreData();
            // Other layouts, such as cheats, get no paging and no button refresh here.
            switch (_params.Layout)
            {
                case TreeDecorWindowLayout.Store:
                    var count = _freeStoreItems.Count;
                    _pageSize = _storeView.Buttons.Count();
                    // Ceiling division minus one gives the last page index. For example, 13 items
                    // on 6 buttons give 2 + 1 - 1 = 2, so pages 0 to 2. No items give -1, which
                    // hides the right arrow on page 0. The layout must have at least one button.
                    _maxPage = count / _pageSize + (count % _pageSize > 0 ? 1 : 0) - 1;
                    RefreshLayout();
                    break;
                case TreeDecorWindowLayout.Shop:
                    PrepareShopData();
                    count = _shopData.Count;
                    _pageSize = _shopView.Buttons.Count;
                    _maxPage = count / _pageSize + (count % _pageSize > 0 ? 1 : 0) - 1;
                    RefreshLayout();
                    break;
            }
        }

        public void ScrollLeft()
        {
            _page--;
            RefreshLayout();
        }

        public void ScrollRight()
        {
            _page++;
            RefreshLayout();
        }

        /// <summary>
        /// With reload set, only the store list is rebuilt; _maxPage and the shop list are not
        /// recomputed. Each arrow shows only when a page exists on that side.
        /// </summary>
        public void RefreshLayout(bool reload = false)
        {
            if (reload)
            {
                PrepareStoreData();
            }

            switch (_params.Layout)
            {
                case TreeDecorWindowLayout.Store:
                    _storeView.ScrollLeftButton.SetActive(_page > 0);
                    RefreshStoreButtons(_page);
                    _storeView.ScrollRightButton.SetActive(_page < _maxPage);
                    break;
                case TreeDecorWindowLayout.Shop:
                    _shopView.ScrollLeftButton.SetActive(_page > 0);
                    RefreshShopButtons(_page);
                    _shopView.ScrollRightButton.SetActive(_page < _maxPage);
                    break;
            }
        }

        /// <summary>
        /// Keeps only the items whose gain way is in the view's ImpList, then orders them. OrderBy
        /// is stable, so sorting by Kind first and by gain way second leaves items with the same
        /// gain way in Kind order.
        /// </summary>
        private void PrepareStoreData()
        {
            _freeStoreItems = GetFreeStoreItems();
            _freeStoreItems.RemoveAll(i => !_view.ImpList.Contains(_view.GetData(i.Kind).GainWay));
            _freeStoreItems = _freeStoreItems.OrderBy(d => d.Kind).ToList();
            _freeStoreItems = _freeStoreItems.OrderBy(d => _view.GetData(d.Kind).GainWay).ToList();
        }

        /// <summary>
        /// Starts from every stored item and subtracts what already hangs on the tree. Each
        /// decoration on the tree is matched to the first store entry of its kind, and that entry
        /// is decremented. A Count below zero means the tree holds more than the store; this is
        /// logged, not thrown. Toys left with no count are removed, while other types are kept even
        /// at zero.
        /// </summary>
        private List<Tree17StoreItemData> GetFreeStoreItems()
        {
            var methodNameString = $"{nameof(TreeDecorationsWindow)}.{nameof(GetFreeStoreItems)}() ";
            var tempFreeStoreItems = new List<Tree17StoreItemData>();
            var treeDecorItems = new List<Tree17TreeItemData>();
            var storeItems = _dataController.GetAllStoredItems();
            treeDecorItems = _decorController.GetDecorations();
            foreach (var item in storeItems)
            {
                tempFreeStoreItems.Add(new Tree17StoreItemData(item.Kind, item));
            }

            foreach (var item in treeDecorItems)
            {
                var storeItem = tempFreeStoreItems.FirstOrDefault(i => i.Kind == item.Kind);
                if (storeItem != null)
                {
                    storeItem = --storeItem;
                    if (storeItem.Count < 0)
                    {
                        Debug.LogException(new System.Exception($"{methodNameString}failed: {item.Kind}.Count OnTree is more than in store"));
                    }
                }
            }
            tempFreeStoreItems.RemoveAll(d => d.Type == TreeDecorType.Toy && d.Count <= 0);
            return tempFreeStoreItems;
        }

        private void RefreshStoreButtons(int page)
        {
            for (int i = 0; i < _pageSize; i++)
            {
                // Button i shows item i + page * _pageSize; for example, page 1 with 6 buttons
                // covers items 6 to 11. Buttons past the end of the list are hidden.
                int index = i + page * _pageSize;
                if (index < _freeStoreItems.Count)
                {
                    var data = _freeStoreItems[index];

                    _storeView.Buttons[i].gameObject.SetActive(true);
                    _storeView.Buttons[i].Init(data);
                }
                else
                {
                    _storeView.Buttons[i].gameObject.SetActive(false);
                }
            }
            FormattersFormat();
        }

        /// <summary>
        /// Starts from every implemented decoration and drops the quest-only ones. It also drops
        /// garlands and tinsels whose store item of that kind is marked gained. _freeStoreItems
        /// must be built first.
        /// </summary>
        private void PrepareShopData()
        {
            _shopData = new List<TreeToyData>(_view.ImplementedData);
            _shopData.RemoveAll(d => d.GainWay == TreeDecorGainWay.QuestOnly);
            _shopData.RemoveAll(d => _singles.Contains(d.Type) && _freeStoreItems.FirstOrDefault(i => i.Kind == d.Kind && i.IsGained) != null);
        }

        private void RefreshShopButtons(int page)
        {
            for (int i = 0; i < _pageSize; i++)
            {
                if (i + page * _pageSize < _shopData.Count)
                {
                    // Setting Kind restyles the button and runs its SwitchKind, which sets the
                    // price caption.
                    _shopView.Buttons[i].Kind = _shopData[i + page * _pageSize].Kind;
                    _shopView.Buttons[i].gameObject.SetActive(true);
                }
                else
                {
                    _shopView.Buttons[i].gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// The constructor turns on the coins panel only for the shop layout.
    /// </summary>
    public class TreeToyWindowParams : BaseWindowParams
    {
        public bool IsShowCoinsPanelInGame;
        public TreeDecorWindowLayout Layout;

        public TreeToyWindowParams(TreeDecorWindowLayout layout)
        {
            Layout = layout;
            if (layout == TreeDecorWindowLayout.Shop)
            {
                IsShowCoinsPanelInGame = true;
            }
            else
            {
                IsShowCoinsPanelInGame = false;
            }
        }
    }

    /// <summary>
    /// Inspector pairing of a layout with its root object and the title and message text shown for
    /// it.
    /// </summary>
    [System.Serializable]
	public class LayoutPair
	{
		public TreeDecorWindowLayout Layout;
		public GameObject GameObject;
		public LangElement Title;
		public LangElement Message;
	}
}
