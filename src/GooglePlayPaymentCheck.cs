/*
 * Checks a purchase token against Google Play in a coroutine run on the AsyncProcessor. It then
 * reports one result through OnPaymentCheckFinished: a timeout, an HTTP error, or a result built
 * from the response body.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the purchase record from the Google Play Developer API; only an unconsumed, purchased
/// record passes (GooglePlayPaymentCheckResult).
/// </summary>
public class GooglePlayPaymentCheck : IPaymentCheck {

	private const string PURCHASE_URL = "https://www.googleapis.com/androidpublisher/v2/applications/{0}/purchases/products/{1}/tokens/{2}";

	private readonly AsyncProcessor _asyncProcessor;

	public GooglePlayPaymentCheck (AsyncProcessor asyncProcessor)
	{
		_asyncProcessor = asyncProcessor;
	}

	#region IPaymentCheck implementation
	public event Action<IPaymentCheckResult> OnPaymentCheckFinished;

	public void CheckPayment(IPaymentCheckItem data) {
		_asyncProcessor.StartCoroutine (CheckPaymentCoroutine (data));
	}
	#endregion

	private IEnumerator CheckPaymentCoroutine(IPaymentCheckItem data) {
		// Product id and token are URL-escaped because they go into the path; the package name is
		// inserted as is.
		var url = string.Format (PURCHASE_URL, data.GetPackageName (), WWW.EscapeURL (data.GetProductId ()), WWW.EscapeURL (data.GetToken ()));
		var www = new WWW (url);
		float time = 0;

		// Polls once per second, so the timeout is counted in whole seconds: with a limit of 10,
		// the request gets about 10 seconds.
		while (time < DownloadSettings.TIMEOUT_IN_SECONDS && !www.isDone) {
			yield return new WaitForSeconds (1);
			time++;
		}

		if (!www.isDone) {
			FireOnPaymentCheckFinishedEvent (new GooglePlayPaymentCheckResult (PaymentCheckResultCode.Timeout, data));
		} else if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("[GooglePlayPaymentCheck] :" + www.error);
			FireOnPaymentCheckFinishedEvent (new GooglePlayPaymentCheckResult (PaymentCheckResultCode.HttpError, data));
		} else {
			FireOnPaymentCheckFinishedEvent (new GooglePlayPaymentCheckResult (www.text, data));
		}
	}

	private void FireOnPaymentCheckFinishedEvent(IPaymentCheckResult result) {
		// Copying the delegate first keeps the null check and the call on the same listener list.
		var listener = OnPaymentCheckFinished;
		if (listener != null)
			listener.Invoke(result);
	}
}
