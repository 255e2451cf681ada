/*
 * Decor window layouts: none, store, shop or cheats, with none first.
 */
namespace Tree
{
	public enum TreeDecorWindowLayout
	{
		none,
		Store,
		Shop,
		Cheats
	}
}
