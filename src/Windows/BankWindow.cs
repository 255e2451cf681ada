/*
 * Coin shop window holding a list of BankOfferPackage offers. Initialize wires each offer's click
 * to PurchaseButtonClick, fills prices and coin rewards, sends a store-view event and, through
 * CheckForActions, turns offers 1 to 3 into discounted action variants when ActionsData allows.
 * UpdateWindow also reruns whenever the payment controller reports a successful inventory query
 * while the window is open. Purchases open a NoConnection window when offline and otherwise go to
 * IPaymentController after a click analytics event.
 */
using Payment;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
public class BankWindow : BaseWindow
{
	[Inject]
	private IPaymentController _paymentController;
	[Inject]
	private IShopController _shopController;

	private BankWindowParams _params;
	public List<GameObject> Flags;

	public List<BankOfferPackage> offers = new List<BankOfferPackage>();
    
    public override void Initialize(BaseWindowParams @params)
	{
		// Subscribed before base.Initialize and removed in OnClose, so prices follow store
		// inventory while the window is open.
		_paymentController.OnQueryInventorySucceded += UpdateWindow;
		base.Initialize(@params);
		_params = @params as BankWindowParams;
		foreach (var offer in offers)
		{
			offer.PurchaseButtonClickAction = PurchaseButtonClick;
		}

		// Runs before CheckForActions, so texts are first filled for each offer's prefab
		// PurchaseType; discounted offers get a fresh price from Init, while Coins keeps the
		// earlier value until the next inventory event.
		UpdateWindow();

		// Null params, including a params object of another type, count as an unprompted visit.
		if (_params == null || _params.CallReason == TransactionCallReason.Default)
		{
			_analytics.SendViewCoinStoreClickEvent();
		}
		else
		{
			_analytics.SendViewCoinStoreNeedEvent(_params.CallReason, _params.TransactionItem);
		}

        CheckForActions();
	}

	public override void OnClose()
	{
		_paymentController.OnQueryInventorySucceded -= UpdateWindow;
		base.OnClose();
	}

    private void CheckForActions()
    {
        bool areActionsAvailable = false;
        ActionsData actionsData = UserDataHolder.GetActionsData();

        // Offer 0 is never touched; offer i is checked against packet i+1, e.g. offers[2] asks
        // CanShowPacketAction(3) and becomes Coins_3_Discount__12 or Coins_3__15. Indexes past 3
        // hit the default case and change nothing.
        for (int i = 1; i < offers.Count; i++)
        {
            if (actionsData.CanShowPacketAction(i+1))
            {                
                switch (i)
                {
                    case 1:
                        offers[i].PurchaseType = ShopType.Coins_2_Discount__07;
                        offers[i].SetActionState(true);
                        offers[i].Init();                        
                        areActionsAvailable = true;
                        break;
                    case 2:
                        offers[i].PurchaseType = ShopType.Coins_3_Discount__12;
                        offers[i].SetActionState(true);
                        offers[i].Init();                       
                        areActionsAvailable = true;
                        break;
                    case 3:
                        offers[i].PurchaseType = ShopType.Coins_4_Discount__15;
                        offers[i].SetActionState(true);
                        offers[i].Init();                      
                        areActionsAvailable = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (i)
                {
                    case 1:
                        offers[i].PurchaseType = ShopType.Coins_2__09;
                        offers[i].SetActionState(false);
                        areActionsAvailable = false;
                        break;
                    case 2:
                        offers[i].PurchaseType = ShopType.Coins_3__15;
                        offers[i].SetActionState(false);
                        areActionsAvailable = false;
                        break;
                    case 3:
                        offers[i].PurchaseType = ShopType.Coins_4__19;
                        offers[i].SetActionState(false);
                        areActionsAvailable = false;
                        break;
                    default:
                        break;
                }
            }
        }

        // Every case overwrites areActionsAvailable, so the flags follow only the last offer
        // handled by a case: with four offers, offer 3 alone decides whether the flags show.
        foreach (GameObject flag in Flags)
        {
            flag.SetActive(!areActionsAvailable);
        }
    }

	private void UpdateWindow()
	{
		foreach (var item in offers)
		{
			// Reads each offer's current PurchaseType, so action offers show discounted values.
			item.Price.SetText(_paymentController.GetPriceForPackage(item.PurchaseType));

            item.Coins.SetText(_paymentController.GetCoinsRewardForPurchase(item.PurchaseType).ToString());
        }
	}

	private void PurchaseButtonClick(ShopType purchaseType) //Смотрит если интернета нету - выводит нет интернета.
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			_windowsController.OpenWindow(WindowType.NoConnection);
			return;
		}

		SendClickBuyAnalyticsEvent(purchaseType);
		_paymentController.PurchaseItem(purchaseType);
	}

	private void SendClickBuyAnalyticsEvent(ShopType shopType)
	{
		// Without params the click is logged as TransactionItem.None with the Default reason.
		if (_params != null)
		{
			_analytics.SendClickBuyEvent(_params.TransactionItem, _params.CallReason, shopType);
			return;
		}

		_analytics.SendClickBuyEvent(TransactionItem.None, TransactionCallReason.Default, shopType);
	}


}


/// <summary>
/// Carries the item and reason that led to the bank opening; used here only for analytics.
/// </summary>
public class BankWindowParams : BaseWindowParams
{
	public TransactionItem TransactionItem;
	public TransactionCallReason CallReason;

	public BankWindowParams(TransactionItem transactionItem, TransactionCallReason callReason)
	{
		TransactionItem = transactionItem;
		CallReason = callReason;
	}
}
}
