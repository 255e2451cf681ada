/*
 * Adapts a OnePF purchase into a payment check item, taking the package name from the app and the
 * price from the caller rather than from the purchase.
 */
using OnePF;

public class GooglePlayPaymentCheckItem : IPaymentCheckItem {

	public string Sku;
	public string Token;

	private OnePF.Purchase _puchase;
	private float _defaultPrice;

	/// <summary>
	/// Sku and Token are copied here, so reassigning those public fields changes GetProductId and
	/// GetToken but not the stored purchase.
	/// </summary>
	public GooglePlayPaymentCheckItem(OnePF.Purchase item, float defaultPrice) {
		Sku = item.Sku;
		Token = item.Token;
		_puchase = item;
		_defaultPrice = defaultPrice;
	}

	#region IPaymentCheckItem implementation

	public string GetPackageName () {
		return UnityEngine.Application.bundleIdentifier;
	}

	public string GetProductId () {
		return Sku;
	}

	public string GetToken () {
		return Token;
	}

	public OnePF.Purchase GetPurchase() {
		return _puchase;
	}

	public string GetOrderId() {
		return _puchase.OrderId;
	}

	public float GetPrice () {
		return _defaultPrice;
	}
	#endregion
}
