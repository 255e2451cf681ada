/*
 * Moves damaged elves one swap at a time toward column zero, in repeated passes until a pass moves
 * nothing. Each pass swaps each damaged elf with the next movable item in its row, starts the
 * queued item moves, and waits for the elf move callbacks to fire. Elves that are on top are
 * flagged collectable and collected after the passes. The rest lose their leftover damage. A 0.3
 * second pause follows if anything moved.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boxes.Converters;
using Object = System.Object;

public class ElfMechanic : BaseMechanic {
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsMoveController _itemsMoveController;
    private int _movingElfsCount;

    private List<ItemType> _throughItems = new List<ItemType> {
        ItemType.Garland
    };

    public ElfMechanic(FieldRepository fieldRepository, IItemsMoveController itemsMoveController) {
        _fieldRepository = fieldRepository;
        _itemsMoveController = itemsMoveController;
    }

    public override MechanicType MechanicType {
        get { return MechanicType.Elf; }
    }

    public override IEnumerator Execute() {
        WasCompleted = true;
        _movingElfsCount = 0;
        var moved = false;
        var elfs = GetElfs();
        bool wasMoving;
        do {
            wasMoving = false;

            foreach (var elf in elfs) {
                // Each pass spends one damage per moving elf, so an elf with damage 3 can move in
                // up to three passes.
                if (elf.ReceivedDamageCount <= 0) {
                    continue;
                }

                var startCoords = elf.Coords;
                var targetCoords = GetTargetCoords(elf);

                // The elf is either on top or blocked, so its damage is cleared and it sits out
                // later passes.
                if (targetCoords.J == startCoords.J) {
                    elf.ReceivedDamageCount = 0;
                    continue;
                }

                // The move is longer than one column when holes or garlands were skipped. Example:
                // start J 5, target J 3 gives 2, so the move uses correction.
                var withCorrection = startCoords.J - targetCoords.J > 1;
                elf.Move(withCorrection, targetCoords, OnElfHasMoved, false);
                moved = true;
                wasMoving = true;
                _movingElfsCount++;
                elf.ReceivedDamageCount--;
            }

            _itemsMoveController.StartMove(null, MovingType.Move);

            while (_movingElfsCount > 0) {
                yield return new WaitForEndOfFrame();
            }
        } while (wasMoving);

        // Runs after all passes, so an elf flagged on top is collected once, even if it still had
        // damage.
        foreach (var elf in elfs) {
            if (elf.IsCollectable) {
                elf.Collect();
            }
            else {
                elf.ReceivedDamageCount = 0;
            }
        }

        if (moved) {
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void OnElfHasMoved() {
        _movingElfsCount--;
    }

    private ItemCoords GetTargetCoords(Elf elf) {
        // Allows exactly one swap per call, and the loop's next iteration breaks once it reaches
        // zero.
        var count = 1;

        var targetCoords = elf.Coords;

        // When the elf is already on top, its own coords come back, so Execute clears its damage,
        // and the flag makes the final loop collect it.
        if (_fieldRepository.IsOnTop(elf)) {
            elf.IsCollectable = true;
            return elf.Coords;
        }

        for (var j = elf.Coords.J - 1; j >= 0; j--) {
            if (count == 0) {
                break;
            }

            var cell = _fieldRepository.GetCell(elf.Coords.I, j);

            if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType))) {
                continue;
            }

            if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable)) {
                break;
            }

            var targetItem = cell.Item;
            var newItemCoords = targetItem.Coords;

            _fieldRepository.GetCell(targetItem.Coords).Item = elf;
            _fieldRepository.GetCell(elf.Coords).Item = targetItem;
            targetItem.Coords = elf.Coords;
            elf.Coords = newItemCoords;
            var moveInfo = new MoveInfo(targetItem, targetCoords);
            _itemsMoveController.AddItemToQueue(moveInfo);

            targetCoords = newItemCoords;
            count--;
            // The flag is set when this swap brings the elf to the top.
            if (_fieldRepository.IsOnTop(elf)) {
                elf.IsCollectable = true;
            }
        }

        return targetCoords;
    }

    private List<Elf> GetElfs() {
        var result = new List<Elf>();
        var cells = _fieldRepository.Cells;
        var height = cells.GetLength(0);
        var width = cells.GetLength(1);
        for (var i = 0; i < height; i++) {
            for (var j = 0; j < width; j++) {
                var cell = cells[i, j];
                if (cell.Item == null || cell.Item.ItemType != ItemType.Elf || cell.IsUnderBlockers()) {
                    continue;
                }

                result.Add(cell.Item as Elf);
            }
        }

        return result;
    }
}
