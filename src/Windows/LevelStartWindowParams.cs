/*
 * Parameters for LevelStartWindow: the season, the level within it, and the level type.
 */
namespace Windows
{
	public class LevelStartWindowParams : BaseWindowParams
    {
        public int Season;
        public int Level;
	    public LevelType LevelType;

	    public LevelStartWindowParams(int season, int level, LevelType levelType)
	    {
	        Season = season;
	        Level = level;
	        LevelType = levelType;
	    }
    }
}
