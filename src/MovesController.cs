/*
 * Keeps the remaining and used move counts and mirrors the remaining count into the view's text.
 * Zenject's Initialize and Dispose register and unregister the handler that decreases moves when
 * the user makes a move.
 */
using System;
using UniRx;
using Zenject;

public class MovesController : IMovesController, IInitializable, IDisposable
{
    private readonly MovesView _view;

    public MovesController(MovesView view)
    {
        _view = view;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.DecreaseMovesCountWhenUserMakeMove>();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.DecreaseMovesCountWhenUserMakeMove>();
    }

    public int RemainingMoves
    {
        get
        {
            return _remainingMoves;
        }
    }

    public int UsedMoves
    {
        get
        {
            return _usedMoves;
        }
    }

    private int _remainingMoves;

    private int _usedMoves;

    #region Public Methods

    public void InitializeMoves(int count)
    {
        // Sets only the remaining count; the used-move count is left as it was.
        _remainingMoves = count;
        _view.MovesText.SetText(_remainingMoves.ToString());
    }

    public void DecreaseMoves()
    {
        _remainingMoves--;
        _usedMoves++;
        _view.MovesText.SetText(_remainingMoves.ToString());
    }

    /// <summary>
    /// Changes only the displayed number, read back from the text, and leaves RemainingMoves
    /// untouched; int.Parse throws if the text is not an integer.
    /// </summary>
    public void FakeDecreaseMoves()
    {
        int parsedMoves = int.Parse(_view.MovesText.Text);
        _view.MovesText.SetText((parsedMoves - 1).ToString());
    }

    public void IncreaseMoves(int moves)
    {
        _remainingMoves += moves;
        _view.MovesText.SetText(_remainingMoves.ToString());
    }

    #endregion
}
