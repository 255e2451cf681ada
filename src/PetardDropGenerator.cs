/*
 * Drops petards into a column once the period has elapsed, the field holds fewer petards than the
 * maximum, the quantity is not used up (unless infinite) and the column is a target input. Each
 * drop decrements the remaining quantity, restarts the countdown and gives the petard a randomized
 * color and the configured move count.
 */
using UnityEngine;

public class PetardDropGenerator : BaseDropGenerator
{
    private PetardDropGenerationData _data;
    private int _itemsLeft;

    public PetardDropGenerator(IItemsGenerator itemsGenerator, FieldRepository fieldRepository,
        IItemsFactory itemsFactory) : base(itemsGenerator, fieldRepository, itemsFactory)
    {
    }

    public override void Initialize(BaseLevelDropData data)
    {
        base.Initialize(data);
        // data must be PetardDropGenerationData; the cast gives null otherwise and the next line
        // throws.
        _data = data as PetardDropGenerationData;
        _itemsLeft = _data.Quantity;
    }

    public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
    {
        if (!CanGenerate(coords.I))
        {
            return null;
        }

        _itemsLeft--;
        _itemsCountForNextGeneration = _data.Period;
        
        var data = new PetardData(_data.GetRandomizedColor(), _data.PetardMoves);
        return _itemsFactory.GetItemAndSetPosition(ItemType.Petard, data, coords, position);
    }

    private bool CanGenerate(int column)
    {
        var answer = true;

        // Every condition must pass. For example, a column whose TargetInputs entry is false never
        // gets a petard, whatever the counters say.
        if (_itemsCountForNextGeneration > 0
            || GetPetardsCount() >= _data.MaxOnField
            || (!_data.IsInfinity && _itemsLeft <= 0)
            || !_data.TargetInputs[column])
        {
            answer = false;
        }
        return answer;
    }

    /// <summary>
    /// Scans every cell on each call and counts only items currently held by cells.
    /// </summary>
    private int GetPetardsCount()
    {
        var count = 0;
        Cell cell;
        var cells = _fieldRepository.Cells;
        var N = cells.GetLength(0);
        var M = cells.GetLength(1);
        for (var i = 0; i < N; i++)
        {
            for (var j = 0; j < M; j++)
            {
                cell = cells[i, j];
                if (cell.Item != null && cell.Item.ItemType == ItemType.Petard)
                {
                    count++;
                }
            }
        }

        return count;
    }
}
