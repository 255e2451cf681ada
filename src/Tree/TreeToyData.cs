/*
 * A serializable record for one decoration kind: type, gain way, coin price, points, id, icon
 * sprite name, tinsel group and purchase id, all exposed read-only. Apart from kind and type, the
 * fields are filled only by serialization. The constructor takes a kind and derives the type
 * through DecorType.
 */
using System;
using UnityEngine;
using Payment;

namespace Tree
{
    [Serializable]
    public class TreeToyData
    {
        [SerializeField]
        private TreeDecorKind _kind;

        public string ID
        {
            get { return _id; }
        }

        [SerializeField]
        private TreeDecorType _type;
        [SerializeField]
        private TreeDecorGainWay _gainWay;
        [SerializeField]
        private int _coinsPrice;
        [SerializeField]
        private int _points;

        public TreeDecorKind Kind
        {
            get { return _kind; }
        }

        /// <summary>
        /// Each category is a half-open range from its first member up to its count member. Garland
        /// is checked before tinsel, and tinsel before top. Any kind outside every range falls back
        /// to Toy, and so does toys_count itself.
        /// </summary>
        public static TreeDecorType DecorType(TreeDecorKind kind)
        {
            if (kind >= TreeDecorKind.toy_01 && kind < TreeDecorKind.toys_count)
            {
                return TreeDecorType.Toy;
            }
            if (kind >= TreeDecorKind.garland_01 && kind < TreeDecorKind.garlands_count)
            {
                return TreeDecorType.Garland;
            }
            if (kind >= TreeDecorKind.tinsel_01 && kind < TreeDecorKind.tinsels_count)
            {
                return TreeDecorType.Tinsel;
            }
            if (kind >= TreeDecorKind.top_01 && kind < TreeDecorKind.tops_count)
            {
                return TreeDecorType.Top;
            }
            return TreeDecorType.Toy;
        }

        [SerializeField]
        private string _id = string.Empty;
        [SerializeField]
        private string _iconSprite = string.Empty;
        [SerializeField]
        private TinselGroup _tinselGroup = TinselGroup.unknown;
        [SerializeField]
        private ShopType _purchaseID = ShopType.UNKNOWN;

        /// <summary>
        /// Only kind and type are set here. The strings stay empty, the enums keep their unknown
        /// initializers, and price and points stay 0.
        /// </summary>
        public TreeToyData(TreeDecorKind kind)
        {
            _kind = kind;
            _type = DecorType(_kind);
        }

        public string IconSprite
        {
            get { return _iconSprite; }
        }
        public TreeDecorGainWay GainWay
        {
            get { return _gainWay; }
        }
        public ShopType PurchaseID
        {
            get { return _purchaseID; }
        }
        public int CoinsPrice
        {
            get { return _coinsPrice; }
        }
        public TreeDecorType Type
        {
            get { return _type; }
        }
        public TinselGroup TinselGroup
        {
            get { return _tinselGroup; }
        }
        public int Points
        {
            get { return _points; }
        }
    }
}
