/*
 * Why decor was added to the store, passed to AddDecor; unknown is first.
 */
namespace TreeData
{
	public enum Tree17StoreItemAddReason
	{
		unknown,
		QuestReward,
		ShopBuyCoins,
		ShopBuyMoney,
		StoreCalculation
	}
}
