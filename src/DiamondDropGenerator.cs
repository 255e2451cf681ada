/*
 * Drops diamonds into a column once the period has elapsed, the field holds fewer diamonds than
 * the maximum, the quantity is not used up (unless infinite) and the column is a target input.
 * Each drop decrements the remaining quantity and restarts the countdown.
 */
using UnityEngine;

public class DiamondDropGenerator : BaseDropGenerator
{
    private DiamondDropGenerationData _data;
    private int _itemsLeft;

    public DiamondDropGenerator(IItemsGenerator itemsGenerator, FieldRepository fieldRepository,
        IItemsFactory itemsFactory) : base(itemsGenerator, fieldRepository, itemsFactory)
    {
    }

    public override void Initialize(BaseLevelDropData data)
    {
        base.Initialize(data);
        // data must be DiamondDropGenerationData; the cast gives null otherwise and the next line
        // throws.
        _data = data as DiamondDropGenerationData;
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
        
        // Diamonds need no per-drop randomization, so empty data is used.
        var data = new DiamondData();
        return _itemsFactory.GetItemAndSetPosition(ItemType.Diamond, data, coords, position);
    }

    private bool CanGenerate(int column)
    {
        var answer = true;

        // Every condition must pass. For example, with IsInfinity false and Quantity 3, three
        // drops use up the quantity and later calls return null.
        if (_itemsCountForNextGeneration > 0
            || GetDiamondsCount() >= _data.MaxOnField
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
    private int GetDiamondsCount()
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
                if (cell.Item != null && cell.Item.ItemType == ItemType.Diamond)
                {
                    count++;
                }
            }
        }

        return count;
    }
}
