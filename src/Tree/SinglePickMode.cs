/*
 * Single-pick action mode: set an item, or remove it.
 */
namespace Tree
{
	public enum SinglePickMode
	{
		Set,
		Remove
	}
}
