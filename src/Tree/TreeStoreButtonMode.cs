/*
 * Store button modes: the store mode or the remove mode.
 */
namespace Tree
{
	public enum TreeStoreButtonMode
	{
		StoreMode,
		RemoveMode
	}
}
