/*
 * Tutorials tracked per screen: map, scene, shop, store and quests.
 */
namespace Tree
{
	public enum TutorType
	{
		Map,
		Scene,
		Shop,
		Store,
		Quests
	}
}
