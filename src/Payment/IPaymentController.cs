/*
 * Payment contract keyed by ShopType: it initializes, buys items, raises events when an inventory
 * query succeeds or an item is purchased, and reports prices, currency codes, rewards and bonus
 * counts.
 */
using System;
using System.Collections.Generic;

namespace Payment
{
    public interface IPaymentController
    {
        event Action OnQueryInventorySucceded;
		event Action<ShopType> OnItemPurchased;

		void TryInit();
        void PurchaseItem(ShopType type);

		double GetPriceValueForPackage(ShopType type);
		string GetPriceForPackage(ShopType type);
		string GetCurrencyCodeForPackage(ShopType type);
        int GetCoinsRewardForPurchase(ShopType type);
        List<ShopReward> GetRewardsForPurchase(ShopType type);
        float GetOldPriceForPackage(ShopType type);
		int GetBonusCount(TransactionItem item);
    }
}
