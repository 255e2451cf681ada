/*
 * Sells one of two packages of the bonus chosen by BuyBonusWindowParams.BonusType. BonusesData,
 * filled in the inspector, supplies that bonus's title, description, sprite, reward type and the
 * two package types. Analytics maps each package type to the TransactionItem handed to the bank
 * window when coins are short. The prices shown are literals per bonus type in UpdateWindow, while
 * the price charged comes from UserDataHolder.GetBonusPackagePrice. OnClose reports true to the
 * callback whenever it runs, whether or not anything was bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class BuyBonusWindowParams : BaseWindowParams
    {
        public Action<bool> Callback;
        public BonusType BonusType;

        public BuyBonusWindowParams(BonusType bonusType, Action<bool> callback)
        {
            BonusType = bonusType;
            Callback = callback;
        }
    }

    public class BuyBonusWindow : BaseWindow
    {
        [Inject]
        private IRewardsController _rewardsController;

        public TextMeshController WindowTitle;

        public tk2dSprite BonusIcon;
		public TextMeshController BonusDescription;

		public tk2dSprite BonusIconFirstRow;
		public TextMeshController PriceFirstRow;

		public tk2dSprite BonusIconSecondRow;
		public TextMeshController PriceSecondRow;
        public TextMeshController OldPriceSecondRow;

        /// <summary>
        /// Searched by BonusType, and the first matching entry wins; a bonus type with no entry
        /// makes GetBonusData return null.
        /// </summary>
        public List<BonusData> BonusesData=new List<BonusData>();

        [Serializable]
        public class BonusData
        {
            public BonusType BonusType;
            public RewardType RewardType;

            public LangElement BonusNameId;
            public LangElement BonusDescriptionId;
            
            public string spriteName;

            public BonusPackageType FirstPackageType;
            public BonusPackageType SecondPackageType;
        }
        
        [Serializable]
        public class AnalyticsData
        {
            public BonusPackageType BonusPackageType;
            public TransactionItem TransactionItem;
        }

        /// <summary>
        /// Searched by package type, and the first match wins; no match yields
        /// TransactionItem.None.
        /// </summary>
        public List<AnalyticsData> Analytics=new List<AnalyticsData>();
        
        private BuyBonusWindowParams _params;
        

        private void BuyFirstPackageButtonClick()
        {
            BuyFirstPackage();
        }

        private void BuySecondPackageButtonClick()
        {
            BuySecondPackage();
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as BuyBonusWindowParams;
            UpdateWindow();
        }

        public override void OnClose()
        {
            base.OnClose();
            // The callback always receives true, so it cannot tell a purchase from a plain close.
            if (_params.Callback!=null)
            {
                _params.Callback(true);
            }
        }

        private void BuyFirstPackage()
        {
            BonusData data = GetBonusData();
            BuyPackage(data.FirstPackageType,data.RewardType,GetTransactionItem(data.FirstPackageType));
        }

        private void BuySecondPackage()
        {
            BonusData data = GetBonusData();
            BuyPackage(data.SecondPackageType,data.RewardType,GetTransactionItem(data.SecondPackageType));
        }

        /// <summary>
        /// The charged price is looked up per package type; CheckCoins decides between buying and
        /// opening the bank with the given transaction item.
        /// </summary>
        private void BuyPackage(BonusPackageType packageType, RewardType rewardType, TransactionItem transactionItem)
        {
            int price = UserDataHolder.GetBonusPackagePrice(packageType);
            if (UserDataHolder.CheckCoins(price))
            {
                //аналитика для пака
                _analytics.SendGetItemEvent(_params.BonusType,packageType);
                PackagePurchased packagePurchased = UserDataHolder.BuyBonusPackage(packageType);
                // The window is closed before the reward is queued, and the reward is queued only
                // when BuyBonusPackage returns a non-null result, using its Count.
                _windowsController.CloseWindow(WindowType.BuyBonus);
                if (packagePurchased!=null)
                {
                    _rewardsController.AddRewardToQueue(rewardType,packagePurchased.Count);
                }
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank,new BankWindowParams(transactionItem, TransactionCallReason.Bonus));
            }
        }

        private void UpdateWindow()
        {
            BonusData data = GetBonusData();
            WindowTitle.SetText(LanguageController.GetText(data.BonusNameId));
			
			BonusIcon.SetSprite(data.spriteName);
            BonusDescription.SetText(LanguageController.GetText(data.BonusDescriptionId));

			// Both package rows reuse the main bonus sprite.
			BonusIconFirstRow.SetSprite(data.spriteName);
			BonusIconSecondRow.SetSprite(data.spriteName);
			
			// Displayed prices are fixed here per bonus type, for example Single shows 190, 490
			// and 570 as the old second-row price. A bonus type not listed leaves the price texts
			// unchanged.
			switch (_params.BonusType)
			{
				case BonusType.Single:
					PriceFirstRow.SetText(190);
					PriceSecondRow.SetText(490);
					OldPriceSecondRow.SetText(570);
					break;
				case BonusType.Line:
					PriceFirstRow.SetText(290);
					PriceSecondRow.SetText(740);
					OldPriceSecondRow.SetText(870);
					break;
				case BonusType.Mixer:
					PriceFirstRow.SetText(90);
					PriceSecondRow.SetText(230);
					OldPriceSecondRow.SetText(270);
					break;
			}
        }

        /// <summary>
        /// Linear search over BonusesData matching the window's current BonusType.
        /// </summary>
        private BonusData GetBonusData()
        {
            foreach (var data in BonusesData)
            {
                if (data.BonusType==_params.BonusType)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// The parameter is compared against each entry's BonusPackageType, so it must be a package
        /// type.
        /// </summary>
        public TransactionItem GetTransactionItem(BonusPackageType bonusType)
        {
            foreach (var analyticsData in Analytics)
            {
                if (analyticsData.BonusPackageType==bonusType)
                {
                    return analyticsData.TransactionItem;
                }
            }

            return TransactionItem.None;
        }
    }
}
