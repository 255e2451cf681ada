using System;
using System.Collections.Generic;
using System.Globalization;
using OnePF;

namespace Payment
{
    /// <summary>
    /// The store through OpenIAB. A bought item is checked by IPaymentCheck while still unconsumed,
    /// consumed only when the check passes, and reported as bought only once consumed. Prices come
    /// from the store's inventory, or from PurchasesDatabase until it has answered.
    /// </summary>
    public class OpenIABShopController : BaseShopController, IDisposable
    {
        private readonly PurchasesDatabase _database;
        private readonly IPaymentCheck _paymentCheck;
        private Inventory _inventory;
        // The store's failure answer names no item, so it is taken as the one asked for last.
        private ShopType _lastRequested = ShopType.UNKNOWN;

        public OpenIABShopController(PurchasesDatabase database, IPaymentCheck paymentCheck)
        {
            _database = database;
            _paymentCheck = paymentCheck;
        }

        /// <summary>
        /// Handlers go on before OpenIAB.init, so events raised once init runs already find them.
        /// Each call adds every handler again, and a second call doubles every report.
        /// </summary>
        public override void TryInit()
        {
            // A billing-supported answer starts the inventory query, which then rechecks
            // unconsumed purchases.
            OpenIABEventManager.billingSupportedEvent += QueryInventory;
            OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
            OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
            OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailed;
            _paymentCheck.OnPaymentCheckFinished += OnPaymentCheckFinished;

            OpenIAB.init(new Options());
        }

        /// <summary>
        /// The plugin's events are static, so they are let go of with the container.
        /// </summary>
        public void Dispose()
        {
            OpenIABEventManager.billingSupportedEvent -= QueryInventory;
            OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
            OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailed;
            _paymentCheck.OnPaymentCheckFinished -= OnPaymentCheckFinished;
        }

        public override void PurchaseItem(ShopType item)
        {
            // Recorded before the request, because OnPurchaseFailed and OnConsumeFailed report
            // this type.
            _lastRequested = item;
            OpenIAB.purchaseProduct(GetIdForItem(item));
        }

        public override void QueryInventory()
        {
            OpenIAB.queryInventory(_database.GetIds());
        }

        public override string GetIdForItem(ShopType item)
        {
            return _database.GetId(item);
        }

        public override string GetPriceForItem(ShopType item)
        {
            var details = GetSkuDetails(item);
            return details == null ? GetDefaultPriceForItem(item) : details.Price;
        }

        public override double GetPriceValueForItem(ShopType item)
        {
            var details = GetSkuDetails(item);
            // Parsed with the invariant culture, so the store's value reads the same under any
            // device locale.
            return details == null ? GetDefaultPriceValueForItem(item) : double.Parse(details.PriceValue, CultureInfo.InvariantCulture);
        }

        public override string GetCurrencyCodeForItem(ShopType type)
        {
            var details = GetSkuDetails(type);
            return details == null ? GetDefaultCurrencyCodeForItem(type) : details.CurrencyCode;
        }

        public override string GetDefaultPriceForItem(ShopType type)
        {
            // For example, a default of 1.5 gives "$1.50". The symbol is always "$".
            return "$" + GetDefaultPriceValueForItem(type).ToString("0.00", CultureInfo.InvariantCulture);
        }

        public override double GetDefaultPriceValueForItem(ShopType type)
        {
            return _database.GetDefaultPrice(type);
        }

        public override string GetDefaultCurrencyCodeForItem(ShopType type)
        {
            return PurchasesDatabase.DEFAULT_CURRENCY_CODE;
        }

        public override List<ShopReward> GetRewardForPurchase(ShopType type)
        {
            return _database.GetRewards(type);
        }

        public override float GetOldPriceFactorForItem(ShopType type)
        {
            return _database.GetOldPriceFactor(type);
        }

        private SkuDetails GetSkuDetails(ShopType type)
        {
            // Null until the first inventory answer. Until then the price getters fall back to
            // PurchasesDatabase.
            return _inventory == null ? null : _inventory.GetSkuDetails(GetIdForItem(type));
        }

        /// <summary>
        /// Items bought earlier but never consumed (the game stopped before) are checked again.
        /// </summary>
        private void OnQueryInventorySucceeded(Inventory inventory)
        {
            // Stored before the event fires, so listeners already get store prices.
            _inventory = inventory;
            FireOnQueryInventorySucceded();

            foreach (var purchase in inventory.GetAllPurchases())
            {
                OnPurchaseSucceeded(purchase);
            }
        }

        private void OnPurchaseSucceeded(Purchase purchase)
        {
            var type = _database.GetTypeForId(purchase.Sku);
            // The check item carries the database's default price, not the store's price.
            _paymentCheck.CheckPayment(new GooglePlayPaymentCheckItem(purchase, (float) GetDefaultPriceValueForItem(type)));
        }

        private void OnPurchaseFailed(int errorCode, string message)
        {
            UnityEngine.Debug.Log("[OpenIABShopController] purchase failed " + errorCode + ": " + message);
            FireOnItemPurchaseFailed(_lastRequested);
        }

        private void OnPaymentCheckFinished(IPaymentCheckResult result)
        {
            // Relies on every checked item being the GooglePlayPaymentCheckItem built in
            // OnPurchaseSucceeded. Any other type throws InvalidCastException.
            var item = (GooglePlayPaymentCheckItem) result.GetItem();

            if (result.GetCode() == PaymentCheckResultCode.Success)
            {
                // Only consumption leads to the success report, in OnConsumeSucceeded.
                OpenIAB.consumeProduct(item.GetPurchase());
                return;
            }

            UnityEngine.Debug.Log("[OpenIABShopController] payment check " + result.GetCode() + ": " + result.GetResponceString());
            // Names the checked item rather than _lastRequested, because a rechecked earlier
            // purchase can differ from the last one asked for.
            FireOnItemPurchaseFailed(_database.GetTypeForId(item.GetProductId()));
        }

        private void OnConsumeSucceeded(Purchase purchase)
        {
            var type = _database.GetTypeForId(purchase.Sku);
            // The price is truncated to whole micros. For example, 2.5 becomes 2500000. Only
            // prices up to 2147.483647 fit the int.
            FireOnItemPurchaseSucceded(new PurchaseData
            {
                Type = type,
                CurrencyCode = GetCurrencyCodeForItem(type),
                PriceInMicros = (int) (GetPriceValueForItem(type) * 1000000),
                TransactionID = purchase.OrderId,
                Sku = purchase.Sku,
                Token = purchase.Token,
                Checked = true,
                Valid = true
            });
        }

        private void OnConsumeFailed(string message)
        {
            UnityEngine.Debug.Log("[OpenIABShopController] consume failed: " + message);
            // The store's answer names no item, so the last request is reported.
            FireOnItemPurchaseFailed(_lastRequested);
        }
    }
}
