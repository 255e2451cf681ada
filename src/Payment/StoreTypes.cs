/*
 * Store platforms identified by the fixed integer values 0 to 2.
 */
namespace Payment
{
	public enum StoreTypes
	{
		Google = 0,
		Ios = 1,
		Yandex = 2
	}
}
