/*
 * Moves spirit items step by step onto same-coloured neighbours and collects them when they run
 * out of moves. Execute runs rounds: each spirit with moves left starts an animated move, then the
 * coroutine waits until the callbacks bring _movingSpirits back to zero. Spirits whose Moves is
 * zero are then collected, with a similar wait on _collectingSpirits. OnSpiritMoveFinished does
 * the board update: it clears the old cell, publishes a task check for the replaced item, releases
 * that item and puts the spirit in its place. Rounds repeat until none of them starts a move.
 */
using System.Collections;
using System.Collections.Generic;

public class SpiritMechanic : BaseMechanic
{
    private static List<ItemType> _availableMainItemsForMove = new List<ItemType>
    {
        ItemType.Petard,
        ItemType.Bird,
        ItemType.Tile
    };

    private readonly FieldRepository _fieldRepository;
    private readonly IItemsFactory _itemsFactory;

    /// <summary>
    /// Counters of animations still running. Each is incremented before the async call and
    /// decremented in its callback, so the waits below end only when every callback has fired.
    /// </summary>
    private int _movingSpirits;
    private int _collectingSpirits;

    public SpiritMechanic(FieldRepository fieldRepository, IItemsFactory itemsFactory)
    {
        _fieldRepository = fieldRepository;
        _itemsFactory = itemsFactory;
    }

    public override MechanicType MechanicType => MechanicType.Spirit;

    public override IEnumerator Execute()
    {
        var spirits = GetMovableSpirits();

        if (spirits.Count == 0)
        {
            WasCompleted = true;
            yield break;
        }

        _movingSpirits = 0;
        _collectingSpirits = 0;

        while (true)
        {
            var alreadyUsedTargets = new List<ItemCoords>();

            var hasMoves = false;

            foreach (var spirit in spirits)
            {
                if (spirit.Moves == 0)
                    continue;

                var availableMoves = GetAvailableMoves(spirit);
                // Filters out cells that spirits earlier in this round could have reached. This
                // stops two spirits from claiming the same cell.
                availableMoves.RemoveAll(c => alreadyUsedTargets.Contains(c));

                if (availableMoves.Count == 0)
                    continue;

                // Reserves every option this spirit had, not only the one it picks. Later spirits
                // in the same round are therefore kept off all of them.
                alreadyUsedTargets.AddRange(availableMoves);

                hasMoves = true;

                _movingSpirits++;
                var target = availableMoves[UnityEngine.Random.Range(0, availableMoves.Count)];

                spirit.Move(target, OnSpiritMoveFinished);
            }

            while (_movingSpirits > 0)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            // This also catches spirits that started the turn with zero moves, so they are
            // collected in the first round.
            var collectableSpirits = spirits.FindAll(c => c.Moves == 0);

            if (collectableSpirits.Count > 0)
            {
                spirits.RemoveAll(c => collectableSpirits.Contains(c));

                foreach (var spirit in collectableSpirits)
                {
                    _collectingSpirits++;
                    spirit.Collect(OnSpiritCollectFinished);
                }

                while (_collectingSpirits > 0)
                {
                    yield return new UnityEngine.WaitForEndOfFrame();
                }
            }

            // The exit test comes after collection, so spirits that used up their moves in the
            // final productive round are still collected.
            if (!hasMoves)
                break;
        }

        WasCompleted = true;
    }

    private void OnSpiritCollectFinished()
    {
        _collectingSpirits--;
    }

    private void OnSpiritMoveFinished(Spirit spirit, ItemCoords targetCoords)
    {
        // The old cell must be cleared before Coords changes, because GetCell uses the spirit's
        // current coordinates.
        _fieldRepository.GetCell(spirit.Coords).Item = null;
        spirit.Coords = targetCoords;

        var cell = _fieldRepository.GetCell(targetCoords);

        var item = cell.Item;

        EventPublisher.Publish(new Events.GameEvents.CheckTask(item, true));
        _itemsFactory.ReleaseItem(item);

        cell.Item = spirit;

        _movingSpirits--;
    }

    private List<Spirit> GetMovableSpirits()
    {
        var spirits = new List<Spirit>();

        var cells = _fieldRepository.Cells;
        var width = cells.GetLength(0);
        var height = cells.GetLength(1);

        Cell cell;

        for (var i = 0; i < width; i++)
        {
            for (var j = 0; j < height; j++)
            {
                cell = cells[i, j];
                // Spirits under any blocker are frozen for the whole turn.
                if (cell.Item == null || cell.Item.ItemType != ItemType.Spirit || cell.IsUnderBlockers())
                    continue;

                spirits.Add(cell.Item as Spirit);
            }
        }

        return spirits;
    }

    private List<ItemCoords> GetAvailableMoves(Spirit spirit)
    {
        var result = new List<ItemCoords>();

        var coords = spirit.Coords;
        var color = spirit.GetColorableProperty().Color;

        // Unlike snow, spirits may move diagonally. Only the spirit's own cell is skipped.
        for (var i = coords.I - 1; i <= coords.I + 1; i++)
        {
            if (!_fieldRepository.IsCorrectCoord(i))
                continue;

            for (var j = coords.J - 1; j <= coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j))
                    continue;

                if (i == coords.I && j == coords.J)
                    continue;

                var cell = _fieldRepository.Cells[i, j];

                if (cell.Item == null ||
                    cell.IsUnderBlockers() ||
                    !_availableMainItemsForMove.Contains(cell.Item.ItemType))
                {
                    continue;
                }

                var superable = cell.Item.GetSuperableProperty();
                // SuperLong items are never valid targets.
                if (superable != null && superable.SuperType == SuperType.SuperLong)
                    continue;

                var colorable = cell.Item.GetColorableProperty();

                // A target needs a colour property whose colour equals the spirit's. Items without
                // one are skipped.
                if (colorable == null || colorable.Color != color)
                {
                    continue;
                }

                result.Add(cell.Item.Coords);
            }
        }

        return result;
    }
}
