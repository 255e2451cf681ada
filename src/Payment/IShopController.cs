/*
 * Store contract keyed by ShopType: initialize, purchase, query inventory and look up product ids,
 * current and default prices as text and numbers, currency codes, rewards and old-price factors.
 */
using System;
using System.Collections.Generic;

namespace Payment
{
    public interface IShopController
    {
        /// <summary>
        /// Raised with the type of the item whose purchase failed.
        /// </summary>
        event Action<ShopType> OnItemPurchaseFailed;

        void TryInit();
        void PurchaseItem(ShopType type);
        void QueryInventory();
        string GetIdForItem(ShopType item);
		string GetPriceForItem(ShopType item);
		double GetPriceValueForItem(ShopType item);
		string GetCurrencyCodeForItem(ShopType type);
		string GetDefaultPriceForItem(ShopType type);
		double GetDefaultPriceValueForItem(ShopType type);
		string GetDefaultCurrencyCodeForItem(ShopType type);
        List<ShopReward> GetRewardForPurchase(ShopType type);
        float GetOldPriceFactorForItem(ShopType type);
    }
}
