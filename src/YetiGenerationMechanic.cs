/*
 * Spawns yetis from lair generators once per turn. Execute scans the grid for yeti generators not
 * under blockers, shuffles them, and for each picks a random neighbouring cell whose item type the
 * yeti mechanic allows a yeti to stand on. A successful TryToGenerate starts the new yeti's walk
 * out of its lair, counted by _movingYeti. Execute waits frame by frame until every walk has
 * reported back through OnYetiMoveFinished before setting WasCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class YetiGenerationMechanic : BaseMechanic
{
    private readonly FieldRepository _fieldRepository;
    private readonly IYetiMechanic _yetiMechanic;

    /// <summary>
    /// Walks out of a lair still running; reset at the start of each Execute.
    /// </summary>
    private int _movingYeti;

    public YetiGenerationMechanic(FieldRepository fieldRepository, IYetiMechanic yetiMechanic)
    {
        _fieldRepository = fieldRepository;
        _yetiMechanic = yetiMechanic;
    }

    public override MechanicType MechanicType
    {
        get
        {
            return MechanicType.YetiGeneration;
        }
    }

    public override IEnumerator Execute()
    {
        _movingYeti = 0;

        List<YetiGenerator> generators = new List<YetiGenerator>();
        Cell[,] cells = _fieldRepository.Cells;

        int rows = cells.GetLength(0);
        int columns = cells.GetLength(1);

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                Cell currCell = cells[i, j];
                if (currCell.Generator != null && currCell.Generator.Type == GeneratorType.Yeti && !currCell.IsUnderBlockers())
                {
                    generators.Add(currCell.Generator as YetiGenerator);
                }
            }
        }

        // Sorting by a fresh Guid per element shuffles the generators, so the order in which they
        // spawn varies each turn.
        generators = generators.OrderBy(a => Guid.NewGuid()).ToList();

        foreach (var generator in generators)
        {
            List<ItemCoords> coords = GetAvailableCoordsForMove(generator);
            // A generator with no valid neighbour is skipped and spawns nothing this turn.
            if (coords.Count == 0)
            {
                continue;
            }

            // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
            // Count - 1.
            ItemCoords randomCoord = coords[UnityEngine.Random.Range(0, coords.Count)];
            YetiGenerationSettings yetiGenerationSettings = new YetiGenerationSettings(randomCoord);

            // A null result means nothing was generated, and no walk is counted.
            BaseItem newItem = generator.TryToGenerate(yetiGenerationSettings);
            if (newItem != null)
            {
                Yeti yeti = newItem as Yeti;

                _movingYeti++;
                yeti.MoveOutOfLair(OnYetiMoveFinished);
            }
        }

        while (_movingYeti > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        WasCompleted = true;
    }

    private void OnYetiMoveFinished()
    {
        _movingYeti--;
    }

    /// <summary>
    /// Scans the 3x3 square centred on the generator, its own cell included, and returns the
    /// coordinates of items there that are not under blockers and whose type
    /// GetItemTypesYetiAllowedToStayOn lists. Example: a generator at (0,0) only checks (0,0),
    /// (0,1), (1,0) and (1,1) when -1 fails IsCorrectCoord.
    /// </summary>
    private List<ItemCoords> GetAvailableCoordsForMove(YetiGenerator generator)
    {
        ItemCoords generatorCoords = generator.Coords;

        List<ItemCoords> availableCoordsForMove = new List<ItemCoords>();
        for (int k = generatorCoords.I - 1; k <= generatorCoords.I + 1; k++)
        {
            //Checking if we can generate in this line            
            if (!_fieldRepository.IsCorrectCoord(k))
            {
                continue;
            }

            for (int l = generatorCoords.J - 1; l <= generatorCoords.J + 1; l++)
            {
                if (!_fieldRepository.IsCorrectCoord(l))
                {
                    continue;
                }

                Cell cell = _fieldRepository.GetCell(k, l);
                if (cell == null || cell.Item == null
                    || cell.IsUnderBlockers()
                    || !_yetiMechanic.GetItemTypesYetiAllowedToStayOn().Contains(cell.Item.ItemType))
                {
                    continue;
                }

                availableCoordsForMove.Add(cell.Item.Coords);
            }
        }

        return availableCoordsForMove;
    }
}
