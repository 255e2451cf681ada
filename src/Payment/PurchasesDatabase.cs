using System.Collections.Generic;
using System.Linq;
using Tree;

namespace Payment
{
    /// <summary>
    /// The real-money products: store id, default price in USD, old-price factor and rewards for
    /// each ShopType. The number after the double underscore in a ShopType name is its price tier
    /// (02 is 1.99, 04 is 3.99 and so on); a toy's number is its decor kind (Toy_07 is toy_07).
    /// </summary>
    public class PurchasesDatabase
    {
        public const string DEFAULT_CURRENCY_CODE = "USD";

        private class Product
        {
            public string Id;
            public double Price;
            public float OldPriceFactor = 1f;
            public List<ShopReward> Rewards = new List<ShopReward>();
        }

        private readonly Dictionary<ShopType, Product> _products = new Dictionary<ShopType, Product>();

        public PurchasesDatabase()
        {
            // Bank packages; a discount package gives the coins of its regular package for less.
            AddCoins(ShopType.Coins_1__02, 1.99, 100);
            AddCoins(ShopType.Coins_2__09, 8.99, 550);
            AddCoins(ShopType.Coins_3__15, 14.99, 1000);
            AddCoins(ShopType.Coins_4__19, 18.99, 1400);
            AddCoins(ShopType.Coins_2_Discount__07, 6.99, 550).OldPriceFactor = (float) (8.99 / 6.99);
            AddCoins(ShopType.Coins_3_Discount__12, 11.99, 1000).OldPriceFactor = (float) (14.99 / 11.99);
            AddCoins(ShopType.Coins_4_Discount__15, 14.99, 1400).OldPriceFactor = (float) (18.99 / 14.99);

            // Offers, as OfferWindow tells them: 500 coins and 2 boosters, 1000 coins at half
            // price, and 1500 coins shown as two halves.
            var novice = AddCoins(ShopType.Action_1__01__Novice, 0.99, 500);
            novice.Rewards.Add(new ShopReward { Type = RewardType.BonusSnowball, Value = 1 });
            novice.Rewards.Add(new ShopReward { Type = RewardType.BonusLightning, Value = 1 });
            AddCoins(ShopType.Action_2__07__HalfPrice, 6.99, 1000).OldPriceFactor = 2f;
            AddCoins(ShopType.Action_3__15__Double, 14.99, 1500);

            AddToy(ShopType.Toy_07__04__PurpleCabin, TreeDecorKind.toy_07, 3.99);
            AddToy(ShopType.Toy_11__04__PurpleStar, TreeDecorKind.toy_11, 3.99);
            AddToy(ShopType.Toy_12__04__GingerbreadTree, TreeDecorKind.toy_12, 3.99);
            AddToy(ShopType.Toy_13__04__GingerbreadSnowflake, TreeDecorKind.toy_13, 3.99);
            AddToy(ShopType.Toy_14__02__GingerbreadBall, TreeDecorKind.toy_14, 1.99);
            AddToy(ShopType.Toy_08__04__Bell, TreeDecorKind.toy_08, 3.99);
            AddToy(ShopType.Toy_10__04__BlueGiftBox, TreeDecorKind.toy_10, 3.99);
            AddToy(ShopType.Toy_15__04__PinkGiftBox, TreeDecorKind.toy_15, 3.99);
            AddToy(ShopType.Toy_16__04__Sheep, TreeDecorKind.toy_16, 3.99);
            AddToy(ShopType.Toy_09__04__Pinguin, TreeDecorKind.toy_09, 3.99);
            AddToy(ShopType.Toy_17__02__GoldFish, TreeDecorKind.toy_17, 1.99);
            AddToy(ShopType.Toy_04__02__MagentaBall, TreeDecorKind.toy_04, 1.99);
            AddToy(ShopType.Toy_18__04__BlueCabin, TreeDecorKind.toy_18, 3.99);
            AddToy(ShopType.Toy_03__02__GoldenStar, TreeDecorKind.toy_03, 1.99);
            AddToy(ShopType.Toy_19__02__Whirl, TreeDecorKind.toy_19, 1.99);
            AddToy(ShopType.Toy_20__02__Mitten, TreeDecorKind.toy_20, 1.99);
            AddToy(ShopType.Toy_21__04__Sledge, TreeDecorKind.toy_21, 3.99);
            AddToy(ShopType.Toy_06__02__GingerbreadMan, TreeDecorKind.toy_06, 1.99);
            AddToy(ShopType.Toy_01__02__Candy, TreeDecorKind.toy_01, 1.99);
            AddToy(ShopType.Toy_22__04__HoneycombGiftBox, TreeDecorKind.toy_22, 3.99);
            AddToy(ShopType.Toy_02__02__Lollipop, TreeDecorKind.toy_02, 1.99);
            AddToy(ShopType.Toy_05__02__Deer, TreeDecorKind.toy_05, 1.99);
            AddToy(ShopType.Toy_23__04__MagentaBird, TreeDecorKind.toy_23, 3.99);
            AddToy(ShopType.Toy_24__02__BirdDoll, TreeDecorKind.toy_24, 1.99);
        }

        /// <summary>
        /// The store id is the ShopType name in lower case, for example "coins_1__02".
        /// </summary>
        private Product Add(ShopType type, double price)
        {
            var product = new Product { Id = type.ToString().ToLowerInvariant(), Price = price };
            _products.Add(type, product);
            return product;
        }

        private Product AddCoins(ShopType type, double price, int coins)
        {
            var product = Add(type, price);
            product.Rewards.Add(new ShopReward { Type = RewardType.Coins, Value = coins });
            return product;
        }

        private void AddToy(ShopType type, TreeDecorKind kind, double price)
        {
            Add(type, price).Rewards.Add(new ShopReward { Type = RewardType.TreeToyID, Value = (int) kind });
        }

        public string[] GetIds()
        {
            return _products.Values.Select(p => p.Id).ToArray();
        }

        public string GetId(ShopType type)
        {
            return _products[type].Id;
        }

        /// <summary>
        /// UNKNOWN for an id that is not a product here.
        /// </summary>
        public ShopType GetTypeForId(string id)
        {
            foreach (var product in _products)
            {
                if (product.Value.Id == id)
                    return product.Key;
            }
            return ShopType.UNKNOWN;
        }

        public double GetDefaultPrice(ShopType type)
        {
            return _products[type].Price;
        }

        public float GetOldPriceFactor(ShopType type)
        {
            return _products[type].OldPriceFactor;
        }

        public List<ShopReward> GetRewards(ShopType type)
        {
            return _products[type].Rewards;
        }
    }
}
