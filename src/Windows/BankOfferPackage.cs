/*
 * One purchasable coin package in the bank: it shows the price of PurchaseType, forwards a
 * purchase click to PurchaseButtonClickAction, and switches between a discounted action layout and
 * a plain layout. When it has a TimerText, a coroutine started in Start refreshes the countdown of
 * the package's action every second; at 00:00:00 it reverts to the regular package type, restores
 * the plain layout, refreshes the price and stops.
 */
using Payment;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Windows
{
public class BankOfferPackage : MonoBehaviour {

    [Inject] private IPaymentController _paymentController;

    public ShopType PurchaseType;
    public TextMeshController Price;

    public TextMeshController Coins;

    public Action<ShopType> PurchaseButtonClickAction;
    public tk2dSprite BackPanel;
    public GameObject ActionPanel;
    public tk2dUIItem buttonPurchase;
    public TextMeshController crossedPrice;
    public TextMeshController TimerText;

    public event Action<ShopType> OnPackageButtonPressed;

    void PurchaseButtonClick()
    {
        // Requires PurchaseButtonClickAction, which BankWindow.Initialize assigns to every offer.
        PurchaseButtonClickAction(PurchaseType);
    }
	public virtual void Init()
    {
		// Uses the injected payment controller, so call it after injection; only Price is
		// refreshed, not Coins.
		Price.SetText(_paymentController.GetPriceForPackage(PurchaseType));
	}
    void Start()
    {
        StartCoroutine(AutoRefreshTimer());
    }



    public void SetActionState(bool isEnabled)
    {
        // The button style is set first; when all three panel references exist the branches below
        // override button size and position again, e.g. enabled ends at width 170 and x 115 rather
        // than 160 and 120.
        SetShotButtonStyle(isEnabled);

        if (((ActionPanel != null) && (crossedPrice != null)) && (BackPanel != null))
        {
            ActionPanel.SetActive(isEnabled);
            crossedPrice.gameObject.SetActive(isEnabled);

            if (isEnabled == true)
            {
                BackPanel.SetSprite("Violet_label");
                Price.transform.localPosition = new Vector3(0, 15, -2);
                // Crossed-out price is the regular package matching the discount: 3 and 4 map
                // explicitly, anything else shows Coins_2__09.
                ShopType crossedType = ShopType.Coins_2__09;
                if (PurchaseType == ShopType.Coins_3_Discount__12) crossedType = ShopType.Coins_3__15;
                if (PurchaseType == ShopType.Coins_4_Discount__15) crossedType = ShopType.Coins_4__19;
                crossedPrice.SetText(_paymentController.GetPriceForPackage(crossedType));
                crossedPrice.transform.localPosition = new Vector3(0, -20, -2);

                var buttonPurchaseBackgroundSprite = buttonPurchase.GetComponentInChildren<tk2dSlicedSprite>();
                buttonPurchaseBackgroundSprite.dimensions = new Vector2(170f, 84f);
                buttonPurchase.transform.localPosition = new Vector3(115, 0, -2);
            }
            else
            {
                Price.transform.localPosition = new Vector3(0, -2.6f, -2);
                BackPanel.SetSprite("Lot");

                var buttonPurchaseBackgroundSprite = buttonPurchase.GetComponentInChildren<tk2dSlicedSprite>();
                buttonPurchaseBackgroundSprite.dimensions = new Vector2(240f, 84f);
                buttonPurchase.transform.localPosition = new Vector3(144, 0, -2);
            }
        }
    }

    public void SetShotButtonStyle(bool isEnabled)
    {
        if (isEnabled == true)
        {
            var buttonPurchaseBackgroundSprite = buttonPurchase.GetComponentInChildren<tk2dSlicedSprite>();
            buttonPurchaseBackgroundSprite.dimensions = new Vector2(160f, 84f);
            buttonPurchase.transform.localPosition = new Vector3(120, 0, -2);
        }
        else
        {
            var buttonPurchaseBackgroundSprite = buttonPurchase.GetComponentInChildren<tk2dSlicedSprite>();
            buttonPurchaseBackgroundSprite.dimensions = new Vector2(240f, 84f);
            buttonPurchase.transform.localPosition = new Vector3(144, 0, -2);
        }
    }

    IEnumerator AutoRefreshTimer()
    {
        while (true)
        {

            // Without TimerText the coroutine ends on its first pass.
            if (TimerText != null)

            {
                // Only the three discount types update the text; for other types it keeps its last
                // value.
                switch (PurchaseType)
                {
                    case ShopType.Coins_2_Discount__07: TimerText.SetText(UserDataHolder.GetActionsData().GetTimeTextForPackage(2));
                        break;
                    case ShopType.Coins_3_Discount__12: TimerText.SetText(UserDataHolder.GetActionsData().GetTimeTextForPackage(3));
                        break;
                    case ShopType.Coins_4_Discount__15: TimerText.SetText(UserDataHolder.GetActionsData().GetTimeTextForPackage(4));
                        break;
                }

                // Reverting maps each discount type to its regular type, then Init shows the new
                // price; yield break ends the loop so this runs once.
                if (TimerText.Text == "00:00:00")
                {
                    SetActionState(false);
                    if (PurchaseType == ShopType.Coins_2_Discount__07) PurchaseType = ShopType.Coins_2__09;
                    if (PurchaseType == ShopType.Coins_3_Discount__12) PurchaseType = ShopType.Coins_3__15;
                    if (PurchaseType == ShopType.Coins_4_Discount__15) PurchaseType = ShopType.Coins_4__19;
                    Init();
                    yield break;
                }
                else
                {
                    yield return new WaitForSeconds(1);
                }
            }
                else
                yield break;
        }
    }
}
}
