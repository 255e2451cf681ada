/*
 * Searches the field for a move that would produce a result, returning the two items to swap or
 * null. GetFirstPossibleMove scans cells row by row. For each selectable, colourable item in an
 * unblocked cell, it looks for a partner among the item's four orthogonal neighbours, trying
 * super-item combinations first and then ordinary colour matches. Colour matches are tested by
 * actually swapping the two items in the FieldRepository, scanning for three in a line and
 * swapping back. The board and the item coordinates are therefore shared state that each check
 * must leave as it found it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MovesFinder : IMovesFinder
{
    private readonly FieldRepository _fieldRepository;

    public MovesFinder(FieldRepository fieldRepository)
    {
        _fieldRepository = fieldRepository;
    }

    #region Public Methods

    public List<BaseItem> GetFirstPossibleMove()
    {
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                var iCell = _fieldRepository.Cells[i, j];
                if (iCell.Item == null)
                {
                    continue;
                }
                if (iCell.IsUnderBlockers())
                {
                    continue;
                }
                if (!iCell.Item.HasProperty(ItemProperty.Selectable))
                {
                    continue;
                }
                if (!iCell.Item.HasProperty(ItemProperty.Colorable))
                {
                    continue;
                }
                var swapItem = CheckPossibleMovesForItem(iCell.Item);
                if (swapItem != null)
                {
                    // The first item in scan order that has any valid move is returned, together
                    // with its partner.
                    return new List<BaseItem> {iCell.Item, swapItem};
                }
            }
        }
        return null;
    }

    #endregion

    #region Private Methods

    private BaseItem CheckPossibleMovesForItem(BaseItem item)
    {
        var resultItem = CheckPossibleSuperMovesForItem(item);
        if (resultItem == null)
        {
            resultItem = CheckPossibleColorMovesForItem(item);
        }
        return resultItem;
    }

    private BaseItem CheckPossibleColorMovesForItem(BaseItem item)
    {
        var superable = item.GetSuperableProperty();
        if (superable != null)
        {
            // SuperLong items are handled only in CheckPossibleSuperMovesForItem and never count
            // as colour matches.
            if (superable.SuperType == SuperType.SuperLong)
            {
                return null;
            }
        }
        var colorable = item.GetColorableProperty();
        var itemCross = GetCrossWithProperties(item, new List<ItemProperty>()
        {
            ItemProperty.Selectable
        });
        foreach (var nearbyItem in itemCross)
        {
            if (CheckCrossForCombination(nearbyItem, item))
            {
                return nearbyItem;
            }
        }
        return null;
    }

    private bool CheckCrossForCombination(BaseItem nearbyItem, BaseItem item)
    {
        var nearbyItemCoords = nearbyItem.Coords;
        // The swap puts item into nearbyItem's old cell, so the scans below see the board as it
        // would be after the move.
        SwapItemsForCheckCombinations(nearbyItem, item);

        var itemColor = item.GetColorableProperty().Color;
        int combination = 0;

        // Walks five cells along I, centred on the new position, counting consecutive matches; the
        // centre always counts because item now sits there. E.g. a red item moves to (3,4) and
        // (1,4) and (2,4) are red: the count is 1, 2, 3 at iCoord 1, 2, 3, so this returns true.
        for (int iCoord = nearbyItemCoords.I - 2; iCoord <= nearbyItemCoords.I + 2; iCoord++)
        {
            if (nearbyItemCoords.I == iCoord || IsCorrectSameColorItem(iCoord, nearbyItemCoords.J, itemColor))
            {
                combination++;
            }
            else
            {
                combination = 0;
            }
            if (combination == 3)
            {
                // Every exit swaps back first; otherwise the repository and both items' Coords
                // would stay exchanged.
                SwapItemsForCheckCombinations(nearbyItem, item);
                return true;
            }
        }

        for (int jCoord = nearbyItemCoords.J - 2; jCoord <= nearbyItemCoords.J + 2; jCoord++)
        {
            if (nearbyItemCoords.J == jCoord || IsCorrectSameColorItem(nearbyItemCoords.I, jCoord, itemColor))
            {
                combination++;
            }
            else
            {
                combination = 0;
            }
            if (combination == 3)
            {
                SwapItemsForCheckCombinations(nearbyItem, item);
                return true;
            }
        }
        SwapItemsForCheckCombinations(nearbyItem, item);
        return false;
    }

    private void SwapItemsForCheckCombinations(BaseItem firstItem, BaseItem secondItem)
    {
        // Cells are updated from the current coords before the coords are exchanged, so calling
        // this twice restores the original state.
        _fieldRepository.GetCell(firstItem.Coords).Item = secondItem;
        _fieldRepository.GetCell(secondItem.Coords).Item = firstItem;
        var firstCoords = firstItem.Coords;
        firstItem.Coords = secondItem.Coords;
        secondItem.Coords = firstCoords;
    }

    private bool IsCorrectSameColorItem(int i, int j, ItemColor color)
    {
        // An out-of-field cell, an empty cell, a cell under a hiding blocker or an item without a
        // colour all break a run.
        if (!_fieldRepository.IsCorrectCoords(i, j))
        {
            return false;
        }
        var item = _fieldRepository.Cells[i, j].Item;
        if (item == null)
        {
            return false;
        }
        if (_fieldRepository.Cells[i, j].IsUnderHidingBlocker())
        {
            return false;
        }
        var colorable = item.GetColorableProperty();
        if (colorable == null)
        {
            return false;
        }
        return colorable.CanMakeCombination && colorable.Color == color;
    }

    private BaseItem CheckPossibleSuperMovesForItem(BaseItem item)
    {
        var superable = item.GetSuperableProperty();
        if (superable == null || superable.SuperType == SuperType.Simple)
        {
            return null;
        }
        if (superable.SuperType == SuperType.SuperLong)
        {
            var itemCross = GetCrossWithProperties(item, new List<ItemProperty>()
            {
                ItemProperty.Colorable,
                ItemProperty.Movable
            });
            if (itemCross.Count == 0)
            {
                return null;
            }
            // Random.Range with ints excludes the upper bound, so any neighbour in the list can be
            // picked, and the choice can differ between calls.
            return itemCross[Random.Range(0, itemCross.Count)];
        }
        else
        {
            var itemCross = GetCrossWithProperties(item, new List<ItemProperty>()
            {
                ItemProperty.Colorable,
                ItemProperty.Movable,
                ItemProperty.Superable
            });

            // Other super items pair only with a neighbour that is itself super rather than
            // Simple; the first in scan order is taken, or null if there is none.
            return itemCross.FirstOrDefault(c => c.GetSuperableProperty().SuperType != SuperType.Simple);
        }
    }

    /// <summary>
    /// Returns up to four in-field orthogonal neighbours that hold an item outside blockers and
    /// have every listed property; diagonals and the item itself are excluded. For an item at (3,3)
    /// the order is (2,3), (3,2), (3,4), (4,3).
    /// </summary>
    private List<BaseItem> GetCrossWithProperties (BaseItem item, List<ItemProperty> properties)
    {
        var result = new List<BaseItem>();
        for (int iCoord = item.Coords.I - 1; iCoord <= item.Coords.I + 1; iCoord++)
        {
            if (!_fieldRepository.IsCorrectCoord(iCoord))
            {
                continue;
            }
            for (int jCoord = item.Coords.J - 1; jCoord <= item.Coords.J + 1; jCoord++)
            {
                if (!_fieldRepository.IsCorrectCoord(jCoord))
                {
                    continue;
                }
                if (iCoord != item.Coords.I && jCoord != item.Coords.J)
                {
                    continue;
                }

                var checkingItem = _fieldRepository.Cells[iCoord, jCoord].Item;

                if (checkingItem == null || checkingItem == item || _fieldRepository.Cells[iCoord, jCoord].IsUnderBlockers())
                {
                    continue;
                }

                bool hasAllProperties = true;
                foreach (var prop in properties)
                {
                    if (!checkingItem.HasProperty(prop))
                    {
                        hasAllProperties = false;
                    }
                }
                if (!hasAllProperties)
                {
                    continue;
                }
                result.Add(checkingItem);
            }
        }
        return result;
    }

    #endregion
}
