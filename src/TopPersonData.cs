/// <summary>
/// Plain data for one leaderboard row; name, id and picture may be null.
/// </summary>
public class TopPersonData
{
    public string Id;
    public string Name;
    public string PictureUrl;
    public int Score;
    public TopPersonType PersonType;
}
