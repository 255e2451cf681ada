/*
 * Petard window outcomes: none, defeat, or increased petard timers.
 */
namespace Windows
{
	public enum PetardWindowResult
	{
		None,
		Defeat,
		IncreasePetardTimers
	}
}
