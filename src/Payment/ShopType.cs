/*
 * Purchasable items with fixed integer values, grouped by the name prefixes Coins, Action and Toy,
 * ending with UNKNOWN at 36.
 */
namespace Payment
{
	public enum ShopType
	{
		Coins_1__02 = 0,
		Coins_2__09 = 1, 
		Coins_3__15 = 2,
		Coins_4__19 = 3,
		Coins_2_Discount__07 = 4,
		Coins_3_Discount__12 = 5, 
		Coins_4_Discount__15 = 6,
		Action_1__01__Novice = 7,
		Action_2__07__HalfPrice = 8,
		Action_3__15__Double = 9,
		/// <summary>
		/// Every Toy_ member sits strictly between this marker (10) and tree_toys_end (35), so the
		/// test 10 &lt; value &lt; 35 selects exactly the 24 toys with values 11 to 34.
		/// </summary>
		tree_toys_start = 10,
		Toy_07__04__PurpleCabin = 11,
		Toy_11__04__PurpleStar = 12,
		Toy_12__04__GingerbreadTree = 13,
		Toy_13__04__GingerbreadSnowflake = 14,
		Toy_14__02__GingerbreadBall = 15,		
		Toy_08__04__Bell = 16,
		Toy_10__04__BlueGiftBox = 17,
		Toy_15__04__PinkGiftBox = 18,
		Toy_16__04__Sheep = 19,
		Toy_09__04__Pinguin = 20,
		Toy_17__02__GoldFish = 21,
		Toy_04__02__MagentaBall = 22,
		Toy_18__04__BlueCabin = 23,
		Toy_03__02__GoldenStar = 24,
		Toy_19__02__Whirl = 25,
		Toy_20__02__Mitten = 26,
		Toy_21__04__Sledge = 27,
		Toy_06__02__GingerbreadMan = 28,
		Toy_01__02__Candy = 29,
		Toy_22__04__HoneycombGiftBox = 30,
		Toy_02__02__Lollipop = 31,
		Toy_05__02__Deer = 32,
		Toy_23__04__MagentaBird = 33,
		Toy_24__02__BirdDoll = 34,
		tree_toys_end = 35,
		UNKNOWN = 36
	}
}
