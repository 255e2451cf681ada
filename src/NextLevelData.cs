/// <summary>
/// Plain holder for the next level, its season and two flags about that season.
/// </summary>
public class NextLevelData
{
    public int NextLevel;
    public int NextSeason;
    public bool IsNextSeasonLocked;
    public bool IsLastSeason;

    public NextLevelData()
    {
    }
}
