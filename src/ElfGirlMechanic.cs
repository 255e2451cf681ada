/*
 * Moves damaged elf girls through the field, or collects them. Execute first collects every
 * damaged girl that the repository reports on top, and reports the mechanic unfinished when any
 * was collected. Otherwise each damaged girl swaps with the nearest movable item toward column
 * zero in its row. The swaps are queued on the move controller and started together, and the
 * coroutine waits until each jump's callback has fired. After any jump, the combination
 * controller's ignored items are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boxes.Converters;
using Game.EventHandlers.ElfGirl;
using UnityEngine;

public class ElfGirlMechanic : BaseMechanic {
    private readonly ICombinationsController _combinationsController;
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsMoveController _itemsMoveController;
    /// <summary>
    /// Counts jumps still in flight: it goes up when a jump starts and down in that jump's
    /// callback.
    /// </summary>
    private int _movingElfGirlsCount;

    /// <summary>
    /// Cells holding these item types are passed over, not stopped at, when searching for a swap
    /// target.
    /// </summary>
    private List<ItemType> _throughItems = new List<ItemType> {
        ItemType.Garland,
        ItemType.Skull,
    };

    public ElfGirlMechanic(FieldRepository fieldRepository, IItemsMoveController itemsMoveController,
            ICombinationsController combinationsController) {
        _fieldRepository = fieldRepository;
        _itemsMoveController = itemsMoveController;
        _combinationsController = combinationsController;
    }

    public override MechanicType MechanicType {
        get { return MechanicType.ElfGirl; }
    }

    public override IEnumerator Execute() {
        // Complete is the default, and it becomes false only when a collection happened.
        WasCompleted = true;
        _movingElfGirlsCount = 0;
        var isMechanicPerforming = false;
        var elfGirls = GetElfGirls();
        yield return CoroutineExtensions.Execute(CoCollectElfGirls(elfGirls, () => isMechanicPerforming = true));

        if (isMechanicPerforming) {
            WasCompleted = false;
        }
        else {
            yield return CoroutineExtensions.Execute(CoJumpElfGirls(elfGirls, () => isMechanicPerforming = true));

            if (isMechanicPerforming) {
                _combinationsController.ClearIgnoredItems();
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    public override void Initialize() {
        EventSubscriptions.Add<ClearIgnoredItems>();
    }

    public override void Dispose() {
        EventSubscriptions.Remove<ClearIgnoredItems>();
    }

    private IEnumerator CoJumpElfGirls(List<ElfGirl> elfGirls, Action onMechanicPerforming) {
        foreach (var elfGirl in elfGirls) {
            if (elfGirl.ReceivedDamageCount == 0) {
                continue;
            }

            var startCoords = elfGirl.Coords;
            var targetCoords = GetTargetCoords(elfGirl);

            // No swap was found, so the girl stays put and her remaining damage is discarded.
            if (targetCoords.J == startCoords.J) {
                elfGirl.ReceivedDamageCount = 0;
                continue;
            }

            onMechanicPerforming();
            _movingElfGirlsCount++;
            // Each jump uses up one point of damage.
            elfGirl.ReceivedDamageCount--;
            elfGirl.Jump(targetCoords, () => { _movingElfGirlsCount--; });
        }

        // Starts the moves that GetTargetCoords queued for the displaced items.
        _itemsMoveController.StartMove(null, MovingType.Move);

        while (_movingElfGirlsCount > 0) {
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator CoCollectElfGirls(List<ElfGirl> elfGirls, Action onMechanicPerforming) {
        foreach (var elfGirl in elfGirls) {
            if (elfGirl.ReceivedDamageCount == 0) {
                continue;
            }

            if (_fieldRepository.IsOnTop(elfGirl)) {
                onMechanicPerforming();
                elfGirl.Collect();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Walks the girl's row from column J-1 down to 0, skipping holes and pass-through items. It
    /// stops at an empty, blocked or immovable cell. The first movable item found is swapped with
    /// her in the repository, and its move is queued. Example: girl at (2,5), hole at (2,4),
    /// movable item at (2,3): she gets (2,3), the item gets (2,5) and (2,3) is returned. If nothing
    /// is swapped, her own coords come back.
    /// </summary>
    private ItemCoords GetTargetCoords(ElfGirl elfGirl) {
        var targetCoords = elfGirl.Coords;

        for (var j = elfGirl.Coords.J - 1; j >= 0; j--) {
            var cell = _fieldRepository.GetCell(elfGirl.Coords.I, j);

            if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType))) {
                continue;
            }

            if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable)) {
                break;
            }

            var targetItem = cell.Item;
            var newItemCoords = targetItem.Coords;

            _fieldRepository.GetCell(targetItem.Coords).Item = elfGirl;
            _fieldRepository.GetCell(elfGirl.Coords).Item = targetItem;
            targetItem.Coords = elfGirl.Coords;
            elfGirl.Coords = newItemCoords;
            // targetCoords still holds the girl's starting cell here, so the displaced item is
            // sent to where she was.
            var moveInfo = new MoveInfo(targetItem, targetCoords);
            _itemsMoveController.AddItemToQueue(moveInfo);

            targetCoords = newItemCoords;
            break;
        }

        return targetCoords;
    }

    private List<ElfGirl> GetElfGirls() {
        var result = new List<ElfGirl>();
        var cells = _fieldRepository.Cells;
        var height = cells.GetLength(0);
        var width = cells.GetLength(1);
        for (var i = 0; i < height; i++) {
            for (var j = 0; j < width; j++) {
                var cell = cells[i, j];
                // Girls under blockers are excluded, so they neither jump nor get collected this
                // turn.
                if (cell.Item == null || cell.Item.ItemType != ItemType.ElfGirl || cell.IsUnderBlockers()) {
                    continue;
                }

                result.Add(cell.Item as ElfGirl);
            }
        }

        return result;
    }
}
