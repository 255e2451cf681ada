/*
 * Gathers every elf generator on the field, asks each in random order to generate once, and holds
 * the coroutine for half a second only when at least one produced an item. It then marks the
 * mechanic complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

public class ElfGenerationMechanic : BaseMechanic {
    private readonly FieldRepository _fieldRepository;

    public ElfGenerationMechanic(FieldRepository fieldRepository) {
        _fieldRepository = fieldRepository;
    }

    public override MechanicType MechanicType {
        get { return MechanicType.ElfGeneration; }
    }

    public override IEnumerator Execute() {
        var elfGenerators = new List<ElfGenerator>();
        var cells = _fieldRepository.Cells;
        var height = cells.GetLength(0);
        var width = cells.GetLength(1);
        for (var i = 0; i < height; i++) {
            for (var j = 0; j < width; j++) {
                var cell = cells[i, j];
                if (cell.Generator != null && cell.Generator.Type == GeneratorType.Elf) {
                    elfGenerators.Add(cell.Generator as ElfGenerator);
                }
            }
        }

        // Each element gets a fresh random Guid as its sort key, so the visiting order changes
        // from run to run instead of following grid order.
        elfGenerators = elfGenerators.OrderBy((elfGenerator) => Guid.NewGuid()).ToList();

        var generateOccur = false;

        foreach (var elfGenerator in elfGenerators) {
            var item = elfGenerator.TryToGenerate(null);
            // A non-null item means this generator produced something, and once the flag is true
            // it stays true.
            generateOccur = item != null || generateOccur;
        }

        if (generateOccur) {
            yield return new WaitForSeconds(0.5f);
        }

        WasCompleted = true;
    }
}
