/*
 * Gathers every elf girl generator on the field, asks each in random order to generate once, and
 * holds the coroutine for half a second only when at least one produced an item. It then marks the
 * mechanic complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

public class ElfGirlGenerationMechanic : BaseMechanic {
    private readonly FieldRepository _fieldRepository;

    public ElfGirlGenerationMechanic(FieldRepository fieldRepository) {
        _fieldRepository = fieldRepository;
    }

    public override MechanicType MechanicType {
        get { return MechanicType.ElfGirlGeneration; }
    }

    public override IEnumerator Execute() {
        var elfGirlGenerators = new List<ElfGirlGenerator>();
        var cells = _fieldRepository.Cells;
        var height = cells.GetLength(0);
        var width = cells.GetLength(1);
        for (var i = 0; i < height; i++) {
            for (var j = 0; j < width; j++) {
                var cell = cells[i, j];
                if (cell.Generator != null && cell.Generator.Type == GeneratorType.ElfGirl) {
                    elfGirlGenerators.Add(cell.Generator as ElfGirlGenerator);
                }
            }
        }

        // Sorting by a new Guid per element shuffles the generators, so grid position does not
        // decide who generates first.
        elfGirlGenerators = elfGirlGenerators.OrderBy((elfGenerator) => Guid.NewGuid()).ToList();

        var generateOccur = false;

        foreach (var elfGiglGenerator in elfGirlGenerators) {
            var item = elfGiglGenerator.TryToGenerate(null);
            // The flag stays true once any generator returns a non-null item.
            generateOccur = item != null || generateOccur;
        }

        if (generateOccur) {
            yield return new WaitForSeconds(0.5f);
        }

        WasCompleted = true;
    }
}
