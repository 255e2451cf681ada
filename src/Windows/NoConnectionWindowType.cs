/*
 * Connection window variants: no connection, or a failed purchase.
 */
namespace Windows
{
	public enum NoConnectionWindowType
	{
		NoConnection,
		PurchaseFailed,
	}
}
