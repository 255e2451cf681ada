/*
 * Collects down items that have reached the bottom of their column. Execute scans the field for
 * DownItems not under blockers. It keeps those in columns flagged in the level's Bags data that
 * have only holes below them, calls Collect on each, and pauses briefly if any were collected.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;
using Zenject;

public class DownItemMechanic : BaseMechanic
{
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly DownItemMechanicView _view;
    private readonly FieldGenerator _fieldGenerator;

    public DownItemMechanic(
        FieldRepository fieldRepository,
        IItemsDestroyController itemsDestroyController,
        DownItemMechanicView view,
        FieldGenerator fieldGenerator)
    {
        _fieldRepository = fieldRepository;
        _itemsDestroyController = itemsDestroyController;
        _view = view;
        _fieldGenerator = fieldGenerator;
    }

    public override MechanicType MechanicType => MechanicType.DownItem;

    public override IEnumerator Execute()
    {
        // Completion is flagged before the scan, so it is set even when nothing is collected and
        // no wait happens.
        WasCompleted = true;
        var completedDownItems = GetCompletedDownItems();

        if (completedDownItems.Count > 0)
        {
            completedDownItems.ForEach(c => c.Collect());
            yield return new WaitForSeconds(0.2f);
        }
    }

    private List<DownItem> GetCompletedDownItems()
    {
        var result = new List<DownItem>();

        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                var cell = _fieldRepository.Cells[i, j];

                if (cell.Item == null || cell.Item.ItemType != ItemType.DownItem || cell.IsUnderBlockers())
                {
                    continue;
                }

                // Only columns whose Bags entry is true can collect down items; i indexes both the
                // field column and Bags.
                if (!_fieldGenerator.LevelData.Bags[i])
                {
                    continue;
                }

                var isComplited = true;

                // Every cell below must be some kind of hole. A down item in the last row has
                // nothing below, so the loop never runs and it counts as completed. Example: at
                // j=6, with holes at every later row, the item is collected, while one solid cell
                // below keeps it in place.
                for (int j2 = j + 1; j2 < Constants.FIELD_SIZE; j2++)
                {
                    var bottomCell = _fieldRepository.Cells[i, j2];

                    if (bottomCell.IsAnyHole())
                    {
                        continue;
                    }

                    isComplited = false;
                    break;
                }

                if (isComplited)
                {
                    result.Add(cell.Item as DownItem);
                }
            }
        }

        return result;
    }
}
