/*
 * Moves yetis one step per turn onto neighbouring tiles or petards. Execute collects Regular and
 * Chief yetis that no higher-priority blocker covers, and MoveYeti gives each a random allowed
 * neighbour, records the move in FieldRepository and starts the move animation. A shared counter,
 * lowered by OnYetiMoveFinished, makes MoveYeti wait frame by frame until every started move has
 * finished before it sets WasCompleted. Subclasses reuse GetYeti and MoveYeti with a different
 * type filter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class YetiMechanic : BaseMechanic, IYetiMechanic
{
    /// <summary>
    /// Item types a yeti may move onto; YetiGenerationMechanic reads the same list through
    /// GetItemTypesYetiAllowedToStayOn.
    /// </summary>
    private static List<ItemType> _itemTypesYetiAllowedToStayOn = new List<ItemType>()
    {
        ItemType.Tile,
        ItemType.Petard
    };

    private readonly FieldRepository _fieldRepository;
    private readonly ItemsPriority _itemsPriority;
    /// <summary>
    /// Started yeti moves that have not yet finished.
    /// </summary>
    private int _movingYeti;

    public YetiMechanic(FieldRepository fieldRepository, ItemsPriority itemsPriority)
    {
        _fieldRepository = fieldRepository;
        _itemsPriority = itemsPriority;
    }

    public override MechanicType MechanicType
    {
        get
        {
            return MechanicType.Yeti;
        }
    }

    public override IEnumerator Execute()
    {
        // WasCompleted is set inside MoveYeti, so this Execute does not set it itself.
        List<Yeti> yetis = GetYeti(new List<YetiType>() { YetiType.Regular, YetiType.Chief });

        yield return MoveYeti(yetis).Execute();
    }

    /// <summary>
    /// Returns the shared static list itself, so a change made through it affects every instance.
    /// </summary>
    public List<ItemType> GetItemTypesYetiAllowedToStayOn()
    {
        return _itemTypesYetiAllowedToStayOn;
    }

    protected IEnumerator MoveYeti(List<Yeti> yetis)
    {
        foreach (Yeti yeti in yetis)
        {
            List<ItemCoords> availableCoordsForMove = GetAvailableMoves(yeti);

            if (availableCoordsForMove.Count == 0)
            {
                continue;
            }

            // Counted only for yetis that actually move, so a yeti with no moves cannot hold up
            // the wait below.
            _movingYeti++;

            ItemCoords newItemCoord = availableCoordsForMove[UnityEngine.Random.Range(0, availableCoordsForMove.Count)];

            // The repository is updated before the animation starts; yetis are handled one after
            // another in the order GetYeti returned them.
            _fieldRepository.MoveBlocker(yeti, newItemCoord);

            yeti.Move(newItemCoord, OnYetiMoveFinished );
        }

        while (_movingYeti > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        WasCompleted = true;
    }

    /// <summary>
    /// Walks the grid row by row and returns the yetis whose type is in yetiTypes, skipping any
    /// yeti that shares its cell with a blocker of higher priority than Yeti. Example: with Yeti at
    /// priority 3, a cell whose blockers include a type of priority 5 hides its yeti, while one of
    /// priority 3 or lower does not.
    /// </summary>
    protected List<Yeti> GetYeti(List<YetiType> yetiTypes)
    {
        List<Yeti> yetis = new List<Yeti>();

        int yetiDamageOrder = _itemsPriority.GetPriority(ItemType.Yeti);

        List<ItemsPriority.PriorityData> priorityItems
                    = _itemsPriority.Priorities.FindAll(c => c.Priority > yetiDamageOrder);
        // This local holds the higher-priority blocker types, not the types a yeti may stand on.
        IEnumerable<ItemType> coveringBlockerTypes = priorityItems.Select(c => c.ItemType);

        Cell[,] cells = _fieldRepository.Cells;

        int rows = cells.GetLength(0);
        int columns = cells.GetLength(1);

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                Cell cell = cells[i, j];
                if (cell.Blockers.ContainsKey(ItemType.Yeti))
                {
                    bool yetiUnderOtherBlockers = false;

                    foreach (var blocker in cell.Blockers)
                    {
                        if (coveringBlockerTypes.Contains(blocker.Key))
                        {
                            yetiUnderOtherBlockers = true;
                        }
                    }

                    if (yetiUnderOtherBlockers)
                    {
                        continue;
                    }

                    Yeti yeti = cell.Blockers[ItemType.Yeti] as Yeti;
                    if (!yetiTypes.Contains(yeti.Data.Type))
                    {
                        continue;
                    }
                    yetis.Add(yeti);
                }
            }
        }

        return yetis;
    }

    private void OnYetiMoveFinished()
    {
        _movingYeti--;
    }

    /// <summary>
    /// Checks the 3x3 square around the yeti, its own cell included, and keeps cells that have an
    /// item, no hole, no covering blockers and an allowed item type; the item's coordinates become
    /// the candidate targets.
    /// </summary>
    private List<ItemCoords> GetAvailableMoves(Yeti yeti)
    {
        List<ItemCoords> movements = new List<ItemCoords>();
        for (int i = yeti.Coords.I - 1; i <= yeti.Coords.I + 1; i++)
        {
            //Checking if we can generate in this line            
            if (!_fieldRepository.IsCorrectCoord(i))
            {
                continue;
            }

            for (int j = yeti.Coords.J - 1; j <= yeti.Coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j))
                {
                    continue;
                }

                Cell cell = _fieldRepository.Cells[i, j];
                if (cell.Item == null || cell.IsAnyHole() || cell.IsUnderBlockers())
                {
                    continue;
                }

                if (!_itemTypesYetiAllowedToStayOn.Contains(cell.Item.ItemType))
                {
                    continue;
                }

                movements.Add(cell.Item.Coords);
            }
        }

        return movements;
    }
}
