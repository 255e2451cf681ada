/*
 * Base class for store integrations. It declares the purchase, inventory and price queries that
 * each store must implement. It also exposes three events, which subclasses raise through the
 * protected Fire methods; each Fire method does nothing when no handler is attached.
 */
using System;
using System.Collections.Generic;

namespace Payment
{
    public abstract class BaseShopController : IShopController
    {
        public event Action<PurchaseData> OnItemPurchaseSucceded;
        public event Action<ShopType> OnItemPurchaseFailed;
        public event Action OnQueryInventorySucceded;

        protected void FireOnItemPurchaseSucceded(PurchaseData data)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            var handler = OnItemPurchaseSucceded;

            if (handler != null)
            {
                handler(data);
            }
        }

        protected void FireOnItemPurchaseFailed(ShopType type)
        {
            var handler = OnItemPurchaseFailed;

            if (handler != null)
            {
                handler(type);
            }
        }

        protected void FireOnQueryInventorySucceded()
        {
            var handler = OnQueryInventorySucceded;

            if (handler != null)
            {
                handler();
            }
        }

        public abstract void TryInit();

        public abstract void PurchaseItem(ShopType item);
        public abstract void QueryInventory();
        public abstract string GetIdForItem(ShopType item);
        public abstract string GetPriceForItem(ShopType item);
        public abstract double GetPriceValueForItem(ShopType item);
        public abstract string GetCurrencyCodeForItem(ShopType type);

        /// <summary>
        /// The default variants take the same ShopType key as the live price queries above and
        /// return the same kinds of value.
        /// </summary>
        public abstract string GetDefaultPriceForItem(ShopType type);
        public abstract double GetDefaultPriceValueForItem(ShopType type);
        public abstract string GetDefaultCurrencyCodeForItem(ShopType type);

        public abstract List<ShopReward> GetRewardForPurchase(ShopType type);
        public abstract float GetOldPriceFactorForItem(ShopType type);
    }
}
