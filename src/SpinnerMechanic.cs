/*
 * Rotates square groups of spinner cells by a quarter turn each turn and updates both the visuals
 * and the board model. Initialize builds a map from each SpinnerGroup to the spinner-cell
 * substrates inside its square. Execute then runs Rotate for each group in turn and waits for each
 * to finish. Rotate parents every item in the square under a temporary pivot and tweens the pivot.
 * It then uses GetRotationMatrix to rewrite item Coords and move the Cell objects in
 * _fieldModel.Cells.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpinnerMechanic : BaseMechanic
{
    private const int ROTATION_TURN = 3;

    private readonly FieldRepository _fieldModel;
    private Dictionary<SpinnerGroup, List<SpinnerCell>> _spinnerGroups;
    private ItemsFactoryView _itemsPoolView;
    private int _turn;
    
    public SpinnerMechanic(FieldRepository fieldModel, ItemsFactoryView itemsPoolView)
    {
        _fieldModel = fieldModel;
        _itemsPoolView = itemsPoolView;
    }

    public override MechanicType MechanicType => MechanicType.Spinner;

    public override void Initialize()
    {
        base.Initialize();

        var spinnerCells = _fieldModel.GetAllSubstrates<SpinnerCell>(ItemType.SpinnerCell);

        _spinnerGroups = new Dictionary<SpinnerGroup, List<SpinnerCell>>();

        // Each spinner group receives the spinner cells inside its own square.
        foreach (var spinnerGroup in _fieldModel.Spinners)
        {
            var data = spinnerGroup.SpinnerGroupData;
            foreach (var spinnerCell in spinnerCells.FindAll(c => c.Coords.I >= data.Col && c.Coords.I < data.Col + data.Size &&
                                                                   c.Coords.J >= data.Row && c.Coords.J < data.Row + data.Size))
            {
                if (!_spinnerGroups.ContainsKey(spinnerGroup))
                {
                    _spinnerGroups.Add(spinnerGroup, new List<SpinnerCell>());
                }

                _spinnerGroups[spinnerGroup].Add(spinnerCell);
            }
        }
    }

    public override IEnumerator Execute()
    {
        foreach (var pair in _spinnerGroups)
        {
            var spinnerGroup = pair.Key;
            var spinnerCells = pair.Value;

            yield return Rotate(spinnerGroup, spinnerCells);
        }

        WasCompleted = true;
    }

    private IEnumerator Rotate(SpinnerGroup spinnerGroup, List<SpinnerCell> spinnerCells)
    {
        // Indexing [0] relies on Initialize only creating lists that have at least one cell.
        var topLeft = spinnerCells[0];
        var butRight = spinnerCells[0];

        foreach (var substrate in spinnerCells)
        {
            // After this loop the two variables hold opposite corners of the square. Their
            // midpoint is the square's centre, which becomes the pivot.
            if (substrate.Coords.I >= topLeft.Coords.I &&
                substrate.Coords.J >= topLeft.Coords.J)
            {
                topLeft = substrate;
            }

            if (substrate.Coords.I <= butRight.Coords.I &&
                substrate.Coords.J <= butRight.Coords.J)
            {
                butRight = substrate;
            }
        }

        var rotationBackground = new GameObject("RotationBackground");
        rotationBackground.transform.position =
            (butRight.transform.position + topLeft.transform.position) / 2;

        // Collects the main item, blockers and substrates of every cell. Main items can be null,
        // so each loop below skips nulls.
        var allBaseItems = new List<BaseItem>();
        var itemsWithCoords = new Dictionary<Cell, ItemCoords>();

        foreach (var substrate in spinnerCells)
        {
            var cell = _fieldModel.GetCell(substrate.Coords);
            itemsWithCoords.Add(cell, substrate.Coords);
            allBaseItems.Add(cell.Item);
            allBaseItems.AddRange(cell.Blockers.Values);
            allBaseItems.AddRange(cell.Substrate.Values);
        }

        foreach (var baseItem in allBaseItems)
        {
            if (baseItem == null)
                continue;

            baseItem.transform.SetParent(rotationBackground.transform);
        }

        // A negative z angle turns clockwise in Unity's 2D view.
        var angle = spinnerGroup.SpinnerGroupData.Clockwise ? -90 : 90;

        rotationBackground.transform
            .DORotate(new Vector3(0, 0, angle), .7f, RotateMode.Fast)
            .SetEase(Ease.InOutBack)
            .OnUpdate(() =>
            {
                foreach (var baseItem in allBaseItems)
                {
                    if (baseItem == null)
                        continue;

                    if (RotationDisabled(baseItem))
                    {
                        continue;
                    }

                    baseItem.transform.rotation = Quaternion.identity;
                }
            });

        SoundController.Play(SoundType.rotation);

        // This wait is slightly longer than the 0.7 s tween, so the rotation has ended before
        // items are reparented.
        yield return new WaitForSeconds(0.75f);

        var rotationMatrix = GetRotationMatrix(spinnerGroup);

        foreach (var baseItem in allBaseItems)
        {
            if (baseItem == null)
                continue;

            baseItem.transform.SetParent(_itemsPoolView.ItemsParent);
            // Updates the model coordinates to match the new visual position. Skulls also get
            // their rotation reset here, because only spinner cells are exempt.
            baseItem.Coords = rotationMatrix[baseItem.Coords.I, baseItem.Coords.J];

            if (baseItem.ItemType != ItemType.SpinnerCell)
            {
                baseItem.transform.rotation = Quaternion.identity;
            }
        }

        // Moves whole Cell objects, with their item, blockers and substrates, into their rotated
        // slots. itemsWithCoords keeps the pre-rotation coordinates, because the array is being
        // overwritten in place.
        foreach (var pair in itemsWithCoords)
        {
            var targetCoord = rotationMatrix[pair.Value.I, pair.Value.J];
            _fieldModel.Cells[targetCoord.I, targetCoord.J] = pair.Key;
        }

        Object.Destroy(rotationBackground);
    }

    /// <summary>
    /// Builds a full-board map from old coordinates to new ones. Cells outside the square map to
    /// themselves. Inside, with local x=i-Col and y=j-Row, clockwise sends (x,y) to (Size-1-y, x)
    /// and counter-clockwise sends it to (y, Size-1-x). Example, clockwise with Col=2, Row=1,
    /// Size=3: (2,1)→(4,1)→(4,3)→(2,3)→(2,1).
    /// </summary>
    private ItemCoords[,] GetRotationMatrix(SpinnerGroup spinnerGroup)
    {
        var size = spinnerGroup.SpinnerGroupData.Size;

        var columns = _fieldModel.Cells.GetLength(0);
        var rows = _fieldModel.Cells.GetLength(1);

        var matrix = new ItemCoords[columns, rows];

        var rotationCol = spinnerGroup.SpinnerGroupData.Col;
        var rotationRow = spinnerGroup.SpinnerGroupData.Row;

        for (var i = 0; i < columns; i++)
        {
            for (var j = 0; j < rows; j++)
            {
                if (i >= rotationCol && i < rotationCol + size &&
                    j >= rotationRow && j < rotationRow + size)
                {
                    matrix[i, j] = spinnerGroup.SpinnerGroupData.Clockwise
                        ? new ItemCoords(size - j + rotationRow - 1 + rotationCol, i - rotationCol + rotationRow)
                        : new ItemCoords(j - rotationRow + rotationCol, size - i + rotationCol - 1 + rotationRow);
                }
                else
                {
                    matrix[i, j] = new ItemCoords(i, j);
                }
            }
        }

        return matrix;
    }

    private static bool RotationDisabled(BaseItem baseItem)
    {
        return (baseItem.ItemType == ItemType.SpinnerCell || baseItem.ItemType == ItemType.Skull);
    }
}
