/*
 * Checks a payment item without contacting any server. CheckPayment logs the item's order id,
 * package name, product id, token and price. It then raises OnPaymentCheckFinished at once with a
 * DefaultPaymentCheckResult that wraps the same item. Subscribers are therefore called
 * synchronously, before CheckPayment returns, so they must be attached beforehand.
 */
using System;
using UnityEngine;

public class DefaultPaymentCheck : IPaymentCheck {

	/// <summary>
	///  check payment result
	/// </summary>
	private Action<IPaymentCheckResult> OnCheckPaymentFinishedCallback;

	#region IPaymentCheck implementation
	/// <summary>
	/// Add and remove retry a compare-exchange until no other thread has replaced the delegate
	/// field between the read and the write.
	/// </summary>
	public event Action<IPaymentCheckResult> OnPaymentCheckFinished {
		add {
			Action<IPaymentCheckResult> action = this.OnCheckPaymentFinishedCallback;
			Action<IPaymentCheckResult> action2;
			do {
				action2 = action;
				action = System.Threading.Interlocked.CompareExchange(ref this.OnCheckPaymentFinishedCallback, (Action<IPaymentCheckResult>)System.Delegate.Combine(action2, value), action);
			} while (action != action2);
		}
		remove {
			Action<IPaymentCheckResult> action = this.OnCheckPaymentFinishedCallback;
			Action<IPaymentCheckResult> action2;
			do {
				action2 = action;
				action = System.Threading.Interlocked.CompareExchange(ref this.OnCheckPaymentFinishedCallback, (Action<IPaymentCheckResult>)System.Delegate.Remove(action2, value), action);
			} while (action != action2);
		}
	}

	public void CheckPayment(IPaymentCheckItem data) {
		
		var msg = string.Format ("orderId:{0}, packageName:{1}, productId: {2}, token:{3}, price: {4}", data.GetOrderId (), data.GetPackageName (), data.GetProductId (), data.GetToken (), data.GetPrice ());
		Debug.Log ("[DefaultPaymentCheck] :" + msg);

		FireOnPaymentCheckFinishedEvent (new DefaultPaymentCheckResult (data));
	}

	#endregion

	private void FireOnPaymentCheckFinishedEvent(IPaymentCheckResult result) {
		// Reading the field once into a local keeps a concurrent unsubscribe from nulling it
		// between the check and the invoke.
		var listener = OnCheckPaymentFinishedCallback;
		if (listener != null)
			listener.Invoke(result);
	}
}
