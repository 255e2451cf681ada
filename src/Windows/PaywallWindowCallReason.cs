/*
 * Paywall window reasons: opened from the map or from a defeat.
 */
namespace Windows
{
	public enum PaywallWindowCallReason
	{
		FromMap,
		FromDefeat
	}
}
