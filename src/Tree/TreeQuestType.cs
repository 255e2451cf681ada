namespace Tree
{
	/// <summary>
	/// Index comments mark every fifth implicit value; an insertion shifts all later values.
	/// </summary>
	public enum TreeQuestType
	{
		//0
		Invites,
		Levels,
		FinishSeason,
		Postcards,
		Post,
		//5
		SendLives,
		ToysOnTree,
		Petards,
		Diamonds,
		RndTiles,
		//10
		TilesBlue,
		TilesGreen,
		TilesRed,
		TilesYellow,
		TilesPurple,
		//15
		TilesOrange,
		TilesAny,
		Birds,
		Yeti,
		Chiefs,
		/// <summary>
		/// The base of TreeItemsQuestsHandler's colour arithmetic: the any-colour quest, so that
		/// each colour lands on its Tiles* quest.
		/// </summary>
		SmashBlue = TilesAny
	}
}
