namespace Tree
{
	public enum TreeDecorGainWay
	{
		/// <summary>
		/// The numeric comments match the implicit values; reordering would make them wrong.
		/// </summary>
		None,     // 0 - (can't be in store at start of quest)
		Pay4,     // 1
		Pay2,     // 2
		QuestOnly,// 3
		Coins500, // 4
		Coins300, // 5
		Coins200, // 6
		Coins100, // 7
		Gift      // 8
	}
}
