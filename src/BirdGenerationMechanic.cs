/*
 * Runs one bird-generation pass. It collects every bird generator on the field and shuffles them,
 * then lets each one try to generate an item. If anything appeared, it waits half a second, and
 * finally it marks the mechanic completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BirdGenerationMechanic : BaseMechanic
{

    private readonly FieldRepository _fieldRepository;

    public BirdGenerationMechanic(FieldRepository fieldRepository)
    {
        _fieldRepository = fieldRepository;
    }

    public override MechanicType MechanicType => MechanicType.BirdGeneration;

    public override System.Collections.IEnumerator Execute()
    {
        var birdGenerators = new List<BirdGenerator>();
        var cells = _fieldRepository.Cells;
        var countI = cells.GetLength(0);
        var countJ = cells.GetLength(1);
        for (var i = 0; i < countI; i++)
        {
            for (var j = 0; j < countJ; j++)
            {
                var cell = cells[i, j];
                if (cell.Generator != null && cell.Generator.Type == GeneratorType.Bird)
                {
                    birdGenerators.Add(cell.Generator as BirdGenerator);
                }
            }
        }

        // Sorting by fresh Guids shuffles the list, so the generators act in a different random
        // order on each pass.
        birdGenerators = birdGenerators.OrderBy(a => Guid.NewGuid()).ToList();

        var wasCreated = false;
        foreach (var generator in birdGenerators)
        {
            var item = generator.TryToGenerate(null);
            // Once any generator has produced an item this stays true, and later failed attempts
            // do not reset it.
            wasCreated = item != null || wasCreated;
        }

        // The pause only happens when something was created, so a pass that creates nothing
        // completes in the same frame.
        if (wasCreated)
            yield return new WaitForSeconds(0.5f);

        WasCompleted = true;
    }
}
