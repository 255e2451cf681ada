/*
 * Carries the season, level number, level type and how the level start was triggered as scene
 * parameters; the constructor sets them, and they stay public writable fields.
 */
using Zenject;

public class GameParams : BaseSceneParams
{
    public int Season;
    public int Level;
    public LevelType LevelType;
    public LevelStartCallType CallType;

    public GameParams(int season, int level, LevelType levelType, LevelStartCallType callType)
    {
        Season = season;
        Level = level;
        LevelType = levelType;
        CallType = callType;
    }
}
