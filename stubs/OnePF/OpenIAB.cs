// Stands in for the OpenIAB billing plugin (namespace OnePF): no store is reached; a purchase is cancelled unless a test switches paying on.
using System;
using System.Collections.Generic;

namespace OnePF
{
    /// <summary>A bought item as the store reports it.</summary>
    public class Purchase
    {
        public string Sku { get; set; }
        public string Token { get; set; }
        public string OrderId { get; set; }
        public string DeveloperPayload { get; set; }
    }

    /// <summary>A product as the store lists it; PriceValue is the amount without the currency.</summary>
    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Price { get; set; }
        public string CurrencyCode { get; set; }
        public string PriceValue { get; set; }
    }

    /// <summary>Billing set-up; the stand-in only keeps it.</summary>
    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    /// <summary>The owned purchases a query returns.</summary>
    public class Inventory
    {
        private readonly Dictionary<string, Purchase> _purchases = new Dictionary<string, Purchase>();
        private readonly Dictionary<string, SkuDetails> _skuMap = new Dictionary<string, SkuDetails>();

        /// <summary>No store is reached, so no product is listed: always null here.</summary>
        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails d;
            return _skuMap.TryGetValue(sku, out d) ? d : null;
        }

        public void AddPurchase(Purchase purchase)
        {
            _purchases[purchase.Sku] = purchase;
        }

        public bool HasPurchase(string sku)
        {
            return _purchases.ContainsKey(sku);
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return _purchases.TryGetValue(sku, out p) ? p : null;
        }

        internal void Remove(string sku)
        {
            _purchases.Remove(sku);
        }

        internal void Clear()
        {
            _purchases.Clear();
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(_purchases.Values);
        }
    }

    /// <summary>The plugin's results; each call answers at once through these events.</summary>
    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        /// <summary>Error code and message; the stand-in's cancel uses code -1005.</summary>
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void RaiseBillingSupported() { var h = billingSupportedEvent; if (h != null) h(); }
        internal static void RaiseQueryInventorySucceeded(Inventory i) { var h = queryInventorySucceededEvent; if (h != null) h(i); }
        internal static void RaisePurchaseSucceeded(Purchase p) { var h = purchaseSucceededEvent; if (h != null) h(p); }
        internal static void RaisePurchaseFailed(int code, string message) { var h = purchaseFailedEvent; if (h != null) h(code, message); }
        internal static void RaiseConsumeSucceeded(Purchase p) { var h = consumePurchaseSucceededEvent; if (h != null) h(p); }
        internal static void RaiseConsumeFailed(string message) { var h = consumePurchaseFailedEvent; if (h != null) h(message); }
    }

    /// <summary>
    /// Billing calls. Members whose names start with Stub exist only in this stand-in: by default a
    /// purchase is cancelled by the user; only StubPays = true (set by a test) makes it succeed.
    /// </summary>
    public static class OpenIAB
    {
        /// <summary>Stub only: when true a purchase succeeds; default false (the user cancels).</summary>
        public static bool StubPays;
        /// <summary>Stub only: every call made, as "method arg".</summary>
        public static readonly List<string> StubCalls = new List<string>();
        /// <summary>Stub only: the purchases made and not consumed.</summary>
        public static readonly Inventory StubOwned = new Inventory();
        /// <summary>Stub only: restores the defaults above.</summary>
        public static void StubReset()
        {
            StubPays = false;
            StubCalls.Clear();
            StubOwned.Clear();
            _orderCounter = 0;
        }

        private static int _orderCounter;

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            StubCalls.Add("mapSku " + sku + " " + storeName + " " + storeSku);
        }

        public static void init(Options options)
        {
            StubCalls.Add("init");
            OpenIABEventManager.RaiseBillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            StubCalls.Add("queryInventory " + (skus == null ? string.Empty : string.Join(",", skus)));
            OpenIABEventManager.RaiseQueryInventorySucceeded(StubOwned);
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            StubCalls.Add("purchaseProduct " + sku);
            if (!StubPays)
            {
                OpenIABEventManager.RaisePurchaseFailed(-1005, "User canceled");
                return;
            }
            var n = ++_orderCounter;
            var purchase = new Purchase
            {
                Sku = sku,
                OrderId = "stub-order-" + n,
                Token = "stub-token-" + n,
                DeveloperPayload = developerPayload
            };
            StubOwned.AddPurchase(purchase);
            OpenIABEventManager.RaisePurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            StubCalls.Add("consumeProduct " + (purchase == null ? string.Empty : purchase.Sku));
            if (purchase == null || !StubOwned.HasPurchase(purchase.Sku))
            {
                OpenIABEventManager.RaiseConsumeFailed("Item not owned");
                return;
            }
            StubOwned.Remove(purchase.Sku);
            OpenIABEventManager.RaiseConsumeSucceeded(purchase);
        }
    }
}
