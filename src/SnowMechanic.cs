/*
 * Grows snow blockers between turns: when a turn destroyed no snow, one snow blocker is copied
 * onto a neighbouring tile. The destroy controller's event sets _wasDestroyed during the turn, and
 * Execute reads it and then clears it. So Initialize must subscribe before the turn starts, and
 * Dispose removes the handler. Execute collects every snow, shuffles them and asks
 * GetAvailableTargets for legal neighbours, placing a new snow on the first one found.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// In a turn in which no snow was destroyed, one snow blocker spreads onto an orthogonally adjacent
/// tile.
/// </summary>
public class SnowMechanic : BaseMechanic
{
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsFactory _itemsFactory;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly SnowMechanicView _view;

    /// <summary>
    /// Set by OnItemDestroyed whenever a snow dies and cleared at the end of each Execute, so it
    /// covers exactly one turn.
    /// </summary>
    private bool _wasDestroyed;

    public SnowMechanic(FieldRepository fieldRepository, IItemsFactory itemsFactory,
        IItemsDestroyController itemsDestroyController, SnowMechanicView view)
    {
        _fieldRepository = fieldRepository;
        _itemsFactory = itemsFactory;
        _itemsDestroyController = itemsDestroyController;
        _view = view;
    }

    public override MechanicType MechanicType => MechanicType.Snow;

    public override IEnumerator Execute()
    {
        yield return null;

        // Snow spreads only in a turn in which no snow was destroyed.
        var snows = _wasDestroyed ? new List<Snow>() : GetSnows();

        // Snows are visited in random order, so which snow spreads differs between turns.
        foreach (var snow in snows.OrderBy(s => System.Guid.NewGuid()))
        {
            // An empty list here is usual, for example when every neighbour is blocked, so the
            // loop tries the next snow in shuffled order.
            var availableTargets = GetAvailableTargets(snow);

            if (availableTargets.Count == 0)
                continue;

            // The first target in scan order wins, meaning the lowest i, then the lowest j. For a
            // snow at (2,3) the order is (1,3), (2,2), (2,4), (3,3).
            var target = availableTargets[0];
            _fieldRepository.AddAsBlocker(_itemsFactory.GetItem(ItemType.Snow, new SnowData(), target, ItemInitializationType.AtRuntime), target);
            // One snow spreads per turn.
            break;
        }

        // Resetting after the spread means a destruction in this turn cannot suppress the next
        // turn.
        _wasDestroyed = false;
        WasCompleted = true;
    }

    public override void Initialize()
    {
        base.Initialize();
        _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
    }

    public override void Dispose()
    {
        base.Dispose();
        _itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
    }

    private void OnItemDestroyed(BaseItem item)
    {
        if (item.ItemType != ItemType.Snow)
            return;

        _wasDestroyed = true;
    }

    private List<Snow> GetSnows()
    {
        var snows = new List<Snow>();

        var cells = _fieldRepository.Cells;
        var width = cells.GetLength(0);
        var height = cells.GetLength(1);
        

        for (var i = 0; i < width; i++)
        {
            for (var j = 0; j < height; j++)
            {
                var cell = cells[i, j];
                if (!cell.Blockers.ContainsKey(ItemType.Snow))
                    continue;

                snows.Add(cell.Blockers[ItemType.Snow] as Snow);
            }
        }

        return snows;
    }

    private List<ItemCoords> GetAvailableTargets(Snow snow)
    {
        var result = new List<ItemCoords>();

        var coords = snow.Coords;
        // Scans the 3x3 block around the snow. Each index is checked on its own against
        // IsCorrectCoord.
        for (var i = coords.I - 1; i <= coords.I + 1; i++)
        {
            if (!_fieldRepository.IsCorrectCoord(i))
                continue;

            for (var j = coords.J - 1; j <= coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j))
                    continue;

                // Drops the four diagonal cells. The snow's own cell passes this test, but it
                // fails the blocker test below, because its snow blocker is not in
                // AvailableLockItems.
                if (i != coords.I && j != coords.J)
                    continue;

                var cell = _fieldRepository.Cells[i, j];

                if (cell.Item == null)
                    continue;

                if (!_view.AvailableMainItems.Contains(cell.Item.ItemType))
                    continue;

                // A cell is rejected if it holds any blocker other than those in
                // AvailableLockItems, so a target may carry only Yeti or Lock blockers.
                if (cell.Blockers.Values.ToList().FirstOrDefault(c => !_view.AvailableLockItems.Contains(c.ItemType)) !=
                    null)
                    continue;

                // Cells on a listed substrate, such as a spinner cell, never receive snow.
                if (cell.Substrate.Values.Any(c => _view.DisabledSubstrateItems.Contains(c.ItemType)))
                    continue;

                result.Add(cell.Item.Coords);
            }
        }

        return result;
    }
}
