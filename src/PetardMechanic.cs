/*
 * Counts down the timers of the petards visible on the field, one step per run. When any timer
 * reaches zero, a petard window opens and the coroutine polls until the window's callback reports
 * the player's choice. Extending the timers adds three to every visible petard, and defeat ends
 * the game and leaves the coroutine waiting for good. Any other outcome logs an error and
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetardMechanic : BaseMechanic {
    private readonly FieldRepository _fieldRepository;
    private readonly IWindowsController _windowsController;
    private readonly ITaskController   _taskController;

    /// <summary>
    /// The value None means no answer yet. OnPetardWindowClosed fills it in, and the wait loop in
    /// Execute polls it.
    /// </summary>
    private Windows.PetardWindowResult _result;

    public PetardMechanic(FieldRepository fieldRepository, IWindowsController windowsController,
                          ITaskController   taskController) {
        _fieldRepository = fieldRepository;
        _windowsController = windowsController;
        _taskController = taskController;
    }

    public override MechanicType MechanicType {
        get { return MechanicType.Petard; }
    }

    public override IEnumerator Execute() {
        var allNotHiddenUnderBlockersPetards = GetAllNotHiddenUnderBlockersPetards();

        // A null list comes from a missing cell grid, and it is treated the same as having no
        // petards.
        if (allNotHiddenUnderBlockersPetards == null || allNotHiddenUnderBlockersPetards.Count <= 0) {
            WasCompleted = true;
            yield break;
        }

        // Every visible petard ticks, not only the expiring ones. Example: timers 1 and 4 become 0
        // and 3, so the window opens.
        allNotHiddenUnderBlockersPetards.ForEach(c => c.DecreaseTimer());
        yield return new WaitForSeconds(0.3f);

        var petardsWithZeroTimer = allNotHiddenUnderBlockersPetards.FindAll(p => p.Timer <= 0);

        if (petardsWithZeroTimer.Count <= 0) {
            if (petardsWithZeroTimer.Count < 0) {
                Debug.LogError("PetardMechanic.Execute(): petardsWithZeroTimer.Count = " +
                               petardsWithZeroTimer.Count);
            }

            WasCompleted = true;
            yield break;
        }

        // The result is reset before opening the window, so an answer left over from an earlier
        // run cannot end the wait at once.
        _result = Windows.PetardWindowResult.None;
        _windowsController.OpenWindow(WindowType.Petard,
                                      new Windows.PetardWindowParams(OnPetardWindowClosed));

        while (_result == Windows.PetardWindowResult.None) {
            yield return new WaitForEndOfFrame();
        }

        switch (_result) {
            case Windows.PetardWindowResult.IncreasePetardTimers:
                // All visible petards get more time, including those that have not expired.
                // Example: 0 becomes 3, and 3 becomes 6.
                allNotHiddenUnderBlockersPetards.ForEach(c => c.IncreaseTimer(3));
                break;
            case Windows.PetardWindowResult.Defeat:
                _taskController.LoseGame(Windows.LevelDefeatCallReason.FromLose);
                // something like server logic - if player select Defeat result, invoke defeat activity and mechanics pause
                while (true) {
                    yield return new WaitForEndOfFrame();
                }
            default:
                Debug.LogError("PetardMechanic.Execute(): PetardWindowResult incorrect: " + _result);
                break;
        }

        WasCompleted = true;
    }

    private void OnPetardWindowClosed(Windows.PetardWindowResult result) {
        _result = result;
    }

    private List<Petard> GetAllNotHiddenUnderBlockersPetards() {
        var result = new List<Petard>();
        if (_fieldRepository.Cells == null) {
            Debug.LogError("PetardMechanic.GetAllNotHiddenUnderBlockersPetards(): _fieldRepository.Cells is null");
            return null;
        }

        var cells       = _fieldRepository.Cells;
        var height      = cells.GetLength(0);
        var width       = cells.GetLength(1);

        for (var i = 0; i < height; i++) {
            for (var j = 0; j < width; j++) {
                var cell = cells[i, j];
                // Only hiding blockers exclude a petard here, whereas the elf mechanics skip any
                // cell that IsUnderBlockers reports.
                if (cell.Item == null || cell.Item.ItemType != ItemType.Petard || cell.IsUnderHidingBlocker()) {
                    continue;
                }

                result.Add(cell.Item as Petard);
            }
        }

        return result;
    }
}
