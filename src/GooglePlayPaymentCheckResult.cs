/*
 * Turns a Google Play verification response into a pass or fail result. The JSON constructor marks
 * the result Failed when the errors array is non-empty, and otherwise reports Success only for an
 * item that is purchased and not yet consumed. A second constructor sets the code directly.
 */
using UnityEngine;
using JsonObject;

public class GooglePlayPaymentCheckResult : IPaymentCheckResult {

	private PaymentCheckResultCode _code;
	private IPaymentCheckItem _item;
	private string _responceString;

	public GooglePlayPaymentCheckResult (string inputString, IPaymentCheckItem item)
	{
		var json = new JSON (inputString);
		var errors = json.ToArray<JSON> ("errors");

		_item = item;
		_responceString = inputString;

		if (errors.Length > 0) {
			UnityEngine.Debug.Log ("[GooglePlayPaymentCheck]: errors");
			_code = PaymentCheckResultCode.Failed;
		} else {

			// Minus one marks a missing field, so a response lacking either field ends up Failed.
			var purchaseState = -1; // Purchased(0), Cancelled(1), Refunded(2)
			var consumptionState = -1; // Yet to be consumed(0), Consumed(1)

			if (json.fields.ContainsKey ("purchaseState")) {
				purchaseState = json.ToInt ("purchaseState");
			}
			if (json.fields.ContainsKey ("consumptionState")) {
				consumptionState = json.ToInt ("consumptionState");
			}
				
			// Example: purchaseState 0 with consumptionState 1 fails here, as does any cancelled
			// or refunded purchase.
			if (purchaseState == 0 && consumptionState == 0) {
				UnityEngine.Debug.Log ("[GooglePlayPaymentCheck]: item purhcased");
				_code = PaymentCheckResultCode.Success;
			} else {
				UnityEngine.Debug.Log ("[GooglePlayPaymentCheck]: item not purhcased");
				_code = PaymentCheckResultCode.Failed;
			}
		}
	}

	#region IPaymentCheckResult implementation

	/// <summary>
	/// This constructor leaves the response string null, so GetResponceString returns null for such
	/// results.
	/// </summary>
	public GooglePlayPaymentCheckResult (PaymentCheckResultCode code, IPaymentCheckItem item) {
		_code = code;
		_item = item;
	}

	public PaymentCheckResultCode GetCode () {
		return _code;
	}

	public IPaymentCheckItem GetItem () {
		return _item;
	}

	public string GetResponceString () {
		return _responceString;
	}

	#endregion
}
