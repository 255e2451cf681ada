/*
 * Refills empty field cells. A first scan marks each empty cell that has no fixed item or
 * blocker-covered cell above it, and gives it a spawn slot stacked above the field. A second pass
 * visits rows from the bottom up with columns in shuffled order. For each marked cell it asks the
 * drop generators for an item and falls back to a random simple tile. Each new item is placed in
 * its cell, queued on the move controller to fall into place, and reported through
 * OnItemGenerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemsGenerator : IItemsGenerator
{
    private readonly FieldRepository _field;
    private readonly FieldGenerator _fieldGenerator;
    private readonly IItemsFactory _itemsPool;
    private readonly IItemsMoveController _itemsMoveController;
    /// <summary>
    /// Counts, per column, how many spawn slots have been handed out since the last
    /// ResetColumnHeights. It keeps growing across GenerateItems calls, so later spawns start
    /// higher.
    /// </summary>
    private int[] _currentColumnHeights = new int[Constants.FIELD_SIZE];

    public ItemsGenerator(FieldRepository field, FieldGenerator fieldGenerator, IItemsFactory itemsPool, IItemsMoveController itemsMoveController)
    {
        _field = field;
        _fieldGenerator = fieldGenerator;
        _itemsPool = itemsPool;
        _itemsMoveController = itemsMoveController;
    }

    public Action<BaseItem> OnItemGenerated { get; set; }
    
    public bool GenerateItems()
    {
        var hasChanges = false;
        var newColumnHeights = new int[Constants.FIELD_SIZE,Constants.FIELD_SIZE];
        var cellsWillBeChanged = new bool[Constants.FIELD_SIZE,Constants.FIELD_SIZE];

        for (var i = 0; i < Constants.FIELD_SIZE; i++)
        {
            // Row 0 is the top. The blocker scan looks at rows j-1 down to 0, which are the cells
            // above j.
            for (var j = 8; j >= 0; j--)
            {
                Cell cell = _field.Cells[i, j];
                if (cell.Item != null)
                    continue;
                
                var hasTopBlocker = false;
                for (var k = j - 1; k >= 0; k--)
                {
                    
                    Cell stepCell = _field.Cells[i, k];
                    if(stepCell.Item == null)
                        continue;
                    // A non-movable item that is not Empty, or a cell under blockers, stops
                    // anything from falling past it, so the empty cell below it is left unfilled.
                    if ((!stepCell.Item.HasProperty(ItemProperty.Movable) && stepCell.Item.ItemType != ItemType.Empty) ||
                        stepCell.IsUnderBlockers())
                    {
                        hasTopBlocker = true;
                        break;
                    }
                }
                if (hasTopBlocker)
                    continue;

                // Example: a column whose counter is 0 and which has open empty cells at rows 8, 7
                // and 6 gives them slots 0, 1 and 2, so the lowest cell's item spawns nearest the
                // field.
                newColumnHeights[i, j] = _currentColumnHeights[i];
                _currentColumnHeights[i]++;
                cellsWillBeChanged[i, j] = true;
            }
        }

        // Randomizing
        var randomizedListForColumnIndexes = new List<int>();
        for (var i = 0; i < Constants.FIELD_SIZE; i++)
        {
            randomizedListForColumnIndexes.Add(i);
        }

        randomizedListForColumnIndexes = randomizedListForColumnIndexes.OrderBy(a => Guid.NewGuid()).ToList();

        // Creating items
        for (var j = 8; j >= 0; j--)
        {
            for (var i = 0; i < Constants.FIELD_SIZE; i++)
            {
                var randomizedI = randomizedListForColumnIndexes[i];
                if (!cellsWillBeChanged[randomizedI, j])
                    continue;
                
                BaseItem newItem = null;

                var position = new ItemCoords(randomizedI, j);
                // The start height is CELL_SIZE × (1 + slot), so slot 0 starts one cell above and
                // each later slot one cell higher. The x coordinate matches the target column.
                var localPosition = new UnityEngine.Vector3(position.GetLocalPosition().x,Constants.CELL_SIZE * (1 + newColumnHeights[randomizedI, j]),0);
 
                // The first drop generator that returns an item wins, and the later generators are
                // not asked for this cell.
                foreach (var dropGenerator in _field.DropGenerators)
                {
                    newItem = dropGenerator.TryToGenerate(position, localPosition);
                    
                    if (newItem != null)
                        break;
                }
                
                if(newItem == null)
                {
                    var color = _fieldGenerator.GetRandomizedColor();
                    var data = new TileData(color, SuperType.Simple);
                    newItem = _itemsPool.GetItemAndSetPosition(ItemType.Tile, data, position, localPosition);
                }
                
              
                _field.Cells[randomizedI, j].Item = newItem;
                var moveInfo = new MoveInfo(newItem, position);
                _itemsMoveController.AddItemToQueue(moveInfo);

                InvokeOnItemGeneratedEvent(newItem);
                
                hasChanges = true;
            }
        }
        
        return hasChanges;
    }

    public void ResetColumnHeights()
    {
        _currentColumnHeights = new int[Constants.FIELD_SIZE];
    }
    
    
    private void InvokeOnItemGeneratedEvent(BaseItem item)
    {
        OnItemGenerated?.Invoke(item);
    }
}
