/// <summary>
/// Tracks remaining and used moves: sets a starting count, then decreases, fake-decreases or
/// increases it.
/// </summary>
public interface IMovesController
{
    int RemainingMoves { get; }
    int UsedMoves { get; }
    void InitializeMoves(int count);
    void DecreaseMoves();
    void FakeDecreaseMoves();
    void IncreaseMoves(int moves);
}
