/// <summary>
/// Outcome of a payment check: its result code, the checked item and the response string.
/// </summary>
public interface IPaymentCheckResult {

	PaymentCheckResultCode GetCode ();
	IPaymentCheckItem GetItem ();
	string GetResponceString ();
}
