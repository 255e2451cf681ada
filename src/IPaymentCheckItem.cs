/// <summary>
/// The purchase data IPaymentCheck.CheckPayment checks: order id, package name, price, product id
/// and token.
/// </summary>
public interface IPaymentCheckItem {

	string GetOrderId ();
	string GetPackageName ();
	float GetPrice ();
	string GetProductId ();
	string GetToken ();
}
