using System;

/// <summary>
/// Checks a store purchase; the result comes through OnPaymentCheckFinished.
/// </summary>
public interface IPaymentCheck {

	event Action<IPaymentCheckResult> OnPaymentCheckFinished;

	void CheckPayment(IPaymentCheckItem data);
}
