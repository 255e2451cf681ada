using System;
using System.Collections.Generic;
using Windows;
using Zenject;

namespace Payment
{
    /// <summary>
    /// Runs real-money purchases through the shop controller. Only a purchase that the shop reports
    /// as checked and valid is credited (UserDataHolder.AddPurchase) and published as
    /// OnPurchaseSucceded; a failed, cancelled or invalid one grants nothing and opens the
    /// purchase-failed window.
    /// </summary>
    public class PaymentController : IPaymentController, IInitializable
    {
        public event Action OnQueryInventorySucceded;
        public event Action<ShopType> OnItemPurchased;

        private readonly BaseShopController _shopController;
        private readonly IWindowsController _windowsController;

        public PaymentController(IShopController shopController, IWindowsController windowsController)
        {
            // The success report is on BaseShopController only (see IShopController).
            _shopController = (BaseShopController) shopController;
            // Used for the purchase-failed window in OnItemPurchaseFailed.
            _windowsController = windowsController;
        }

        public void Initialize()
        {
            // Zenject calls this once. Calling TryInit again attaches the handlers a second time
            // and doubles every report.
            TryInit();
        }

        public void TryInit()
        {
            _shopController.OnQueryInventorySucceded += FireOnQueryInventorySucceded;
            _shopController.OnItemPurchaseSucceded += OnItemPurchaseSucceded;
            _shopController.OnItemPurchaseFailed += OnItemPurchaseFailed;
            // Handlers are attached before the shop starts, so its first events reach them.
            _shopController.TryInit();
        }

        public void PurchaseItem(ShopType type)
        {
            _shopController.PurchaseItem(type);
        }

        public double GetPriceValueForPackage(ShopType type)
        {
            return _shopController.GetPriceValueForItem(type);
        }

        public string GetPriceForPackage(ShopType type)
        {
            return _shopController.GetPriceForItem(type);
        }

        public string GetCurrencyCodeForPackage(ShopType type)
        {
            return _shopController.GetCurrencyCodeForItem(type);
        }

        public int GetCoinsRewardForPurchase(ShopType type)
        {
            // Sums every Coins reward. For example, rewards of 100 and 50 give 150, and a package
            // with none gives 0.
            int coins = 0;
            foreach (var reward in GetRewardsForPurchase(type))
            {
                if (reward.Type == RewardType.Coins)
                    coins += reward.Value;
            }
            return coins;
        }

        public List<ShopReward> GetRewardsForPurchase(ShopType type)
        {
            return _shopController.GetRewardForPurchase(type);
        }

        public float GetOldPriceForPackage(ShopType type)
        {
            // For example, a price of 2.00 with a factor of 1.5 shows 3.00 as the old price.
            return (float) GetPriceValueForPackage(type) * _shopController.GetOldPriceFactorForItem(type);
        }

        /// <summary>
        /// The boosters in the bonus package that sent the player to the bank, as
        /// UserDataHolder.BuyBonusPackage gives them; 0 for any other item.
        /// </summary>
        public int GetBonusCount(TransactionItem item)
        {
            switch (item)
            {
                case TransactionItem.BonusPackage1:
                case TransactionItem.BonusPackage3:
                case TransactionItem.BonusPackage5:
                    return 3;
                case TransactionItem.BonusPackage2:
                case TransactionItem.BonusPackage4:
                case TransactionItem.BonusPackage6:
                    return 9;
                default:
                    return 0;
            }
        }

        private void OnItemPurchaseSucceded(PurchaseData data)
        {
            if (!data.Checked || !data.Valid)
            {
                OnItemPurchaseFailed(data.Type);
                return;
            }

            // Credited before analytics and the event, so listeners see the updated
            // UserDataHolder.
            UserDataHolder.AddPurchase(data.Type, GetRewardsForPurchase(data.Type));
            AnalyticsController.Instance.SendSuccessfulTransactionEvent(data.Type, data);
            EventPublisher.Publish(new Events.OnPurchaseSucceded(data));

            // Copied to a local, so a handler removed in the meantime cannot leave a null to call.
            var handler = OnItemPurchased;
            if (handler != null)
                handler(data.Type);
        }

        private void OnItemPurchaseFailed(ShopType type)
        {
            AnalyticsController.Instance.SendCanceledTransactionEvent(type);
            // A failed purchase reuses the NoConnection window, in its PurchaseFailed variant.
            _windowsController.OpenWindow(WindowType.NoConnection, new NoConnectionWindowParams(NoConnectionWindowType.PurchaseFailed));
        }

        private void FireOnQueryInventorySucceded()
        {
            var handler = OnQueryInventorySucceded;
            if (handler != null)
                handler();
        }
    }
}
