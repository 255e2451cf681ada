/// <summary>
/// Keeps a score and adds points to it for an item and for a move.
/// </summary>
public interface IScoreController
{
    int Score { get; }
    void AddPointsForItem(BaseItem item);
    void AddPointsForMove();
}
