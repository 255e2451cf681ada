/*
 * Drag states for an item: picked up, released or removed.
 */
namespace Tree
{
	public enum DragState
	{
		Picked,
		Released,
		Removed
	}
}
