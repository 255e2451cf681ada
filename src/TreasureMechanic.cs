/*
 * Tracks treasures that lie under ice and releases each one once none of its cells is iced any
 * more. Initialize makes one entry per treasure generator and attaches every cell whose substrate
 * holds a Treasure piece pointing at that generator. Execute runs CheckTreasures, which tests each
 * entry with TreasureJustOpened, starts the task on the treasure items with a completion callback,
 * and drops the opened entries. It then waits frame by frame until the counter of running
 * animations is back to zero before setting WasCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasureMechanic : BaseMechanic, ITreasureMechanic
{
    private readonly FieldRepository _fieldModel;
    private readonly ItemsPriority _itemsPriority;

    /// <summary>
    /// Keyed by generator coordinates; an entry is removed once its treasure opens, so each
    /// treasure is reported at most once.
    /// </summary>
    private Dictionary<ItemCoords, TreasureMechanicItem> _treasures;
    /// <summary>
    /// Opened treasures whose animation is still running; raised in CheckTreasures and lowered by
    /// OnTreasureAnimationCompleted.
    /// </summary>
    private int _movingTreasures;

    public TreasureMechanic(FieldRepository fieldModel, ItemsPriority itemsPriority)
    {
        _fieldModel = fieldModel;
        _itemsPriority = itemsPriority;
    }

    public override MechanicType MechanicType
    {
        get { return MechanicType.Treasure; }
    }

    public override void Initialize()
    {
        base.Initialize();

        _treasures = _fieldModel
            .GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure)
            .ToDictionary(
                i => i.Coords,
                i => new TreasureMechanicItem()
            );

        foreach (Cell cell in _fieldModel.Cells)
        {
            //Just checking cells underblockers for treasures
            foreach (BaseItem item in cell.Substrate.Values)
            {
                if (item.ItemType != ItemType.Treasure)
                {
                    continue;
                }

                Treasure treasure = (Treasure)item;
                // The piece's TreasureCoords must match some generator's Coords, otherwise the
                // dictionary indexer throws KeyNotFoundException.
                _treasures[treasure.TreasureData.TreasureCoords].AddCell(cell);
            }
        }
    }

    public override IEnumerator Execute()
    {
        yield return CheckTreasures().Execute();
    }

    private IEnumerator CheckTreasures()
    {
        List<ItemCoords> treasuresKeysToRemove = new List<ItemCoords>();

        foreach (KeyValuePair<ItemCoords, TreasureMechanicItem> treasurePair in _treasures)
        {
            TreasureMechanicItem treasureMechanicItem = treasurePair.Value;
            if (TreasureJustOpened(treasureMechanicItem))
            {
                _movingTreasures++;
                // Removal waits until after the loop, since changing a Dictionary while
                // enumerating it throws InvalidOperationException.
                treasuresKeysToRemove.Add(treasurePair.Key);

                // The treasure items are read from the cell at the generator's own coordinates,
                // not from the collected cells.
                foreach (BaseItem treasureItem in _fieldModel.Cells[treasurePair.Key.I, treasurePair.Key.J].Substrate.Values)
                {
                    if (treasureItem.ItemType != ItemType.Treasure)
                    {
                        continue;
                    }

                    Treasure treasure = (Treasure)treasureItem;
                    treasure.CheckTask(OnTreasureAnimationCompleted);
                }
            }
        }

        foreach (ItemCoords itemCoords in treasuresKeysToRemove)
        {
            _treasures.Remove(itemCoords);
        }

        // Polls once per frame; WasCompleted stays false until each started animation has called
        // back.
        while (_movingTreasures > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        WasCompleted = true;
    }

    private void OnTreasureAnimationCompleted()
    {
        _movingTreasures--;
    }

    /// <summary>
    /// Returns false as soon as any collected cell holds Ice with Level above zero; cells with no
    /// substrate are skipped, and an entry with no cells counts as opened. Example: cells with ice
    /// levels 0 and 1 give false, and once the second reaches 0 the result is true.
    /// </summary>
    private bool TreasureJustOpened(TreasureMechanicItem treasureMechanicItem)
    {
        foreach (Cell cell in treasureMechanicItem.Cells)
        {
            if (cell.Substrate == null)
            {
                continue;
            }

            //Looking for covering and blocking items
            foreach (BaseItem item in cell.Substrate.Values)
            {
                if (item.ItemType != ItemType.Ice)
                {
                    continue;
                }

                Ice ice = item as Ice;
                if (ice == null)
                {
                    continue;
                }

                if (ice.Level() > 0)
                {
                    return false;
                }
            }
        }

        return true;
    }
}

/// <summary>
/// Holds the field cells whose substrate carries a piece of one treasure; filled by
/// TreasureMechanic.Initialize and read by TreasureJustOpened.
/// </summary>
public class TreasureMechanicItem
{
    public TreasureMechanicItem()
    {
        Cells = new List<Cell>();
    }

    public List<Cell> Cells { get; private set; }
    public void AddCell(Cell cell)
    {
        Cells.Add(cell);
    }
}
