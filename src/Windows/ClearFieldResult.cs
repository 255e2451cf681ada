/*
 * Clear-field outcome: the field is cleared, or the player is defeated.
 */
namespace Windows
{
	public enum ClearFieldResult
	{
        Clear,
        Defeat
	}
}
