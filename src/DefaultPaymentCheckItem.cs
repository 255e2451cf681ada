/*
 * Fixed payment item whose package name comes from the running app, while order id, product id,
 * token and the zero price are constants.
 */
using UnityEngine;

public class DefaultPaymentCheckItem : IPaymentCheckItem {

	#region IPaymentCheckItem implementation

	public string GetOrderId () {
		return "default-orderid";
	}

	public string GetPackageName () {
		return Application.bundleIdentifier;
	}

	public float GetPrice () {
		return 0f;
	}

	public string GetProductId () {
		return string.Empty;
	}

	public string GetToken () {
		return string.Empty;
	}

	#endregion
}
