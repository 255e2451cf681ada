namespace Events
{
    /// <summary>
    /// Published when a season is bought.
    /// </summary>
    public class SeasonBoughtEvent
    {
    }
}
