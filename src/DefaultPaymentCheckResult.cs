/*
 * Result that always reports Success with an empty response string; GetItem returns whatever item
 * was passed to the constructor.
 */
using UnityEngine;

public class DefaultPaymentCheckResult : IPaymentCheckResult {

	#region IPaymentCheckResult implementation

	private IPaymentCheckItem _item;

	public DefaultPaymentCheckResult (IPaymentCheckItem item)
	{
		_item = item;
	}

	public PaymentCheckResultCode GetCode () {
		return PaymentCheckResultCode.Success;
	}

	public IPaymentCheckItem GetItem () {
		return _item;
	}

	public string GetResponceString () {
		return string.Empty;
	}

	#endregion

}
