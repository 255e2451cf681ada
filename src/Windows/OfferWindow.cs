/*
 * Shows one special offer, chosen by OfferType from the OffersData list, and starts the purchase
 * when the get button is pressed. Initialize stores the params, activates the matching group,
 * fills the title, message, count and price texts, then sends a special-offer analytics event.
 * Closing runs the caller's callback unless a purchase has cleared it first.
 */
using DG.Tweening;
using Events;
using Payment;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class OfferWindow : BaseWindow
    {
        public TextMeshController WindowTitle;
        public TextMeshController OfferMessage;
        public TextMeshController Price;
        [Inject] private IPaymentController _paymentController;

        
        /// <summary>
        /// Configured per offer type; only the current type's Group is active, and the first
        /// matching entry supplies texts and shop item.
        /// </summary>
        public System.Collections.Generic.List<OfferData> OffersData = new System.Collections.Generic.List<OfferData>();
        private OfferData _offerData;
        private OfferWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as OfferWindowParams;

            UpdateWindow();

            AnalyticsEvents.SendSpecialOfferEvent(_offerData.ShopType, _params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();
            if (_params.Callback != null)
                _params.Callback();
        }

        /// <summary>
        /// The coin reward for the offer's shop item drives the count text; with zero or fewer
        /// coins only an error is logged.
        /// </summary>
        private void UpdateWindow()
        {
            Debug.Log(transform.name + " " + _params.OfferType);

            UpdateOfferGroups(_params.OfferType);
            _offerData = GetOfferData(_params.OfferType);

            WindowTitle.SetText(LanguageController.GetText(_offerData.TitleElement));
            var message = LanguageController.GetText(_offerData.MessageElement);
            string countText = string.Empty;

            int coins = _paymentController.GetCoinsRewardForPurchase(_offerData.ShopType);
            if (coins > 0)
                countText = coins.ToString();
            else
                Debug.LogError("Offer doesn't contain coins!");
            string forText;
            string priceText;
            // Double splits the coins into two equal halves shown as "n+n": 1000 coins gives 500,
            // the message formatted with 500 twice, and the count "500+500". Integer division
            // drops any remainder, so 1001 also gives 500. HalfPrice leaves the message
            // unformatted, and other types format it with the full count.
            switch (_params.OfferType)
            {
                case OfferType.Double:

                    countText = ((int.Parse(countText) / 2)).ToString();
                    message = string.Format(message, countText, countText);
                    countText = countText + "+" + countText;
                    // Fixed literal label strings per offer type; one goes to Price and the other
                    // to its sibling named For.
                    forText = "你将获得";
                    priceText = "1500金币";
                    break;
                case OfferType.HalfPrice:
                    forText = "你将获得";
                    priceText = "1000金币";
                    break;
                default:
                    message = string.Format(message, countText);
                    forText = "500金币+";
                    priceText = "2个道具";
                    break;
            }
            
            OfferMessage.SetText(message);
            Price.SetText(priceText);
            // Needs a child named For under Price's parent that carries a TextMeshController.
            Price.transform.parent.Find("For").GetComponent<TextMeshController>().SetText(forText);
            _offerData.Count.SetText(countText);
        }

        /// <summary>
        /// Returns the first entry with the given type, or null when none matches.
        /// </summary>
        private OfferData GetOfferData(OfferType offerType)
        {
            foreach (var data in OffersData)
            {
                if (data.OfferType == offerType)
                    return data;
            }
            return null;
        }

        private void UpdateOfferGroups(OfferType offerType)
        {
            foreach (var data in OffersData)
            {
                data.Group.SetActive(data.OfferType == offerType);
            }
        }

        /// <summary>
        /// A failed-level call maps to ActionAfterLevel and any other reason to ActionAtStartApp.
        /// The callback is cleared before closing so OnClose does not run it, and the window closes
        /// before the purchase starts.
        /// </summary>
        private void GetButtonClick()
        {
            TransactionCallReason reason;
            if (_params.CallReason == ActionWindowCallReason.FailedLevel)
                reason = TransactionCallReason.ActionAfterLevel;
            else
                reason = TransactionCallReason.ActionAtStartApp;
            AnalyticsEvents.SendClickBuyEvent(TransactionItem.None, reason, _offerData.ShopType);
            _params.Callback = null;

            _windowsController.CloseWindow(WindowType.Offer, false);

            _paymentController.PurchaseItem(_offerData.ShopType);
        }

        [System.Serializable]
        public class OfferData
        {
            public OfferType OfferType;
            public ShopType ShopType;
            public GameObject Group;
            public LangElement TitleElement;
            public LangElement MessageElement;
            public TextMeshController Count;
        }
    }

    public class OfferWindowParams : BaseWindowParams
    {
        public OfferType OfferType;
        public System.Action Callback;
        public ActionWindowCallReason CallReason;

        public OfferWindowParams(OfferType offerType, System.Action callback, ActionWindowCallReason callReason)
        {
            OfferType = offerType;
            Callback = callback;
            CallReason = callReason;
        }
    }
}
