/*
 * Collider states with fixed values: outside the tree, on it, or over the remove button.
 */
namespace Tree
{
	public enum ColliderState
	{
		OutsideTheTree = 0,
		OnTree = 1,
		OverRemoveBtn = 2
	}
}
