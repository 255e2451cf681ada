/*
 * Bird window outcomes: none, defeat, or destroying the escaped birds.
 */
namespace Windows
{
	public enum BirdWindowResult
	{
		None,
		Defeat,
		DestroyEscapedBirds
	}
}
