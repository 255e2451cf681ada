/*
 * Four diagonal directions for resizing the store button, from up-left first.
 */
namespace Tree
{
	public enum TreeStoreButtonResizeDirection
	{
		UpLeft, UpRight, DownLeft, DownRight
	}
}
