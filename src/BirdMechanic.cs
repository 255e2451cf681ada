/*
 * Runs the bird step of a turn as a coroutine. Execute resets its per-run state and collects every
 * bird whose cell is not under blockers. If any of those is an escaped bird, the bird window opens
 * and its result decides whether the escaped birds are destroyed or the game is lost. Otherwise
 * each bird swaps upward with the nearest movable item in its column. Both branches run on the
 * view's coroutine host and poll fields that callbacks set, so WasCompleted is set only after
 * those callbacks have fired.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Helpers.Enums;
using Assets.Scripts.Managers;
using Assets.Scripts.Windows;
using EventHandlers;
using UnityEngine;
using Zenject;
using Object = System.Object;

public class BirdMechanic : BaseMechanic
{
    private readonly FieldRepository _fieldRepository;
    private readonly ItemsPriority _itemsPriority;
    private readonly IItemsMoveController _itemsMoveController;
    private readonly IWindowsController _windowsController;
    private readonly CrossPromoController _crossPromoController;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly BirdMechanicView _view;
    private readonly ITaskController _taskController;

    /// <summary>
    /// Count of bird jumps still animating. MoveBirdsCoroutine raises it for each swap,
    /// OnBirdJumpFinished lowers it, and the coroutine waits until it reaches zero.
    /// </summary>
    private int _movingBirdsCount;
    /// <summary>
    /// Set by OnBirdWindowClosed; None means the window has not reported yet.
    /// </summary>
    private Windows.BirdWindowResult _birdWindowResult;
    /// <summary>
    /// Set by the destroy controller's callback once the escaped birds are gone.
    /// </summary>
    private bool _birdsDestroyed;
    /// <summary>
    /// Item types the upward scan in GetItemForSwap passes over without taking, so a bird can swap
    /// past an Elf, ElfGirl or Garland.
    /// </summary>
    private List<ItemType> _throughItems = new List<ItemType> { ItemType.Elf, ItemType.ElfGirl, ItemType.Garland };
    /// <summary>
    /// Blocker kinds that do not stop the scan when every blocker on a cell is one of them; see
    /// IsThroughBlockers.
    /// </summary>
    private List<ItemType> _throughBlockers = new List<ItemType> { ItemType.StoneEater, ItemType.Skull };

    public BirdMechanic(
        FieldRepository fieldRepository,
        ItemsPriority itemsPriority,
        IItemsMoveController itemsMoveController,
        IWindowsController windowsController,
        CrossPromoController crossPromoController,
        IItemsDestroyController itemsDestroyController,
        BirdMechanicView view,
        ITaskController taskController)
    {
        _fieldRepository = fieldRepository;
        _itemsPriority = itemsPriority;
        _itemsMoveController = itemsMoveController;
        _windowsController = windowsController;
        _crossPromoController = crossPromoController;
        _itemsDestroyController = itemsDestroyController;
        _view = view;
        _taskController = taskController;
    }

    public override MechanicType MechanicType => MechanicType.Bird;

    public override IEnumerator Execute()
    {
        // These fields outlive a single run, so they are cleared first; a leftover result or
        // destroyed flag would let the waits below end at once.
        _birdWindowResult = Windows.BirdWindowResult.None;
        _movingBirdsCount = 0;
        _birdsDestroyed = false;
        var birds = GetBirds();
        var escapedBirds = GetEscapedBirds(birds);

        if (escapedBirds.Count > 0)
        {
            yield return _view.StartCoroutine(BuyEscapedBirdsCoroutine(birds, escapedBirds));
        }
        else
        {
            yield return _view.StartCoroutine(MoveBirdsCoroutine(birds));
        }

        WasCompleted = true;
    }

    private void OnEscapedBirdsDestroyed()
    {
        _birdsDestroyed = true;
    }

    private IEnumerator BuyEscapedBirdsCoroutine(
        List<Bird> birds,
        List<Bird> escapedBirds)
    {
        // The window reports its choice through OnBirdWindowClosed, which ends the polling loop
        // below.
        _windowsController.OpenWindow(WindowType.Bird, new Windows.BirdWindowParams(OnBirdWindowClosed));

        while (_birdWindowResult == Windows.BirdWindowResult.None)
        {
            yield return null;
        }

        switch (_birdWindowResult)
        {
            case Windows.BirdWindowResult.DestroyEscapedBirds:
            {
                yield return new WaitForSeconds(0.5f);

                // All escaped birds go into one combination of type Other, so a single destroy
                // pass removes them together.
                var combinationsContainer = new CombinationsContainer();
                var combinationInfo = new CombinationInfo();

                foreach (var escapedBird in escapedBirds)
                {
                    combinationInfo.Items.Add(escapedBird);
                    birds.Remove(escapedBird);
                }

                combinationsContainer.AddCombinationInfo(CombinationType.Other, combinationInfo);
                // Execute on the returned object starts destruction, and completion is reported
                // only through OnEscapedBirdsDestroyed.
                _itemsDestroyController.Destroy(combinationsContainer, OnEscapedBirdsDestroyed).Execute();
            
                while (!_birdsDestroyed)
                {
                    yield return new WaitForEndOfFrame();
                }
            
                yield break;
            }
            case Windows.BirdWindowResult.Defeat:
            {
                _taskController.LoseGame(Windows.LevelDefeatCallReason.FromLose);
                yield return new WaitForEndOfFrame();
                break;
            }
        }
    }

    private IEnumerator MoveBirdsCoroutine(List<Bird> birds)
    {
        // GetBirds lists birds column by column with j rising. Reversing handles later columns
        // first and, within a column, the lower bird first, so it swaps before the bird above it
        // has moved.
        birds.Reverse();

        foreach (var bird in birds)
        {
            var item = GetItemForSwap(bird);

            if (item == null)
            {
                continue;
            }
        
            // Both cells and both items' coordinates are updated before any animation, so the
            // field model is already final while the views move.
            var sourceCoords = item.Coords;
            _fieldRepository.GetCell(item.Coords).Item = bird;
            _fieldRepository.GetCell(bird.Coords).Item = item;
            item.Coords = bird.Coords;
            bird.Coords = sourceCoords;

            var moveInfo = new MoveInfo(item, item.Coords);

            _itemsMoveController.AddItemToQueue(moveInfo);
            _movingBirdsCount++;

            // Each bird's callback lowers _movingBirdsCount, and the wait below tracks only these
            // bird jumps.
            bird.Move(sourceCoords, OnBirdJumpFinished);
        }

        _itemsMoveController.StartMove(null, MovingType.Move);

        while (_movingBirdsCount > 0)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnBirdWindowClosed(Windows.BirdWindowResult result)
    {
        _birdWindowResult = result;
    }

    /// <summary>
    /// An escaped bird is one whose cell has no covering blockers and which the field repository
    /// reports as on top.
    /// </summary>
    private List<Bird> GetEscapedBirds(List<Bird> birds)
    {
        var result = new List<Bird>();
        foreach (var bird in birds)
        {
            if (_fieldRepository.GetCell(bird.Coords).IsUnderBlockers())
            {
                continue;
            }
            
            if (_fieldRepository.IsOnTop(bird))
            {
                result.Add(bird);
            }
        }

        return result;
    }

    private void OnBirdJumpFinished()
    {
        _movingBirdsCount--;
    }

    /// <summary>
    /// Scans upward from the cell above the bird toward row 0 and returns the item the bird may
    /// swap with, or null. Holes, through-items and cells whose blockers are all through-blockers
    /// are skipped. The first other cell ends the scan and yields its item only if the item exists,
    /// is not under blockers, is Movable and is not a bird. Example: with a bird at (2,5), an Elf
    /// at (2,4) and a movable tile at (2,3), the tile is returned, so the bird goes to (2,3) and
    /// the tile to (2,5).
    /// </summary>
    private BaseItem GetItemForSwap(Bird bird)
    {
        for (int j = bird.Coords.J - 1; j >= 0; j--)
        {
            var topCell = _fieldRepository.GetCell(bird.Coords.I, j);

            // && binds tighter than ||, so a cell is skipped if it is a hole, holds a
            // through-item, or has a non-empty set of blockers that are all through-blockers.
            if (topCell.IsAnyHole() || (topCell.Item != null && _throughItems.Contains(topCell.Item.ItemType)
                || topCell.Blockers.Count > 0 && IsThroughBlockers(topCell)))
            {
                continue;
            }

            if (topCell.Item == null || topCell.IsUnderBlockers() ||
                !topCell.Item.HasProperty(ItemProperty.Movable) ||
                topCell.Item.ItemType == ItemType.Bird)
            {
                return null;
            }

            return topCell.Item;
        }

        return null;
    }

    /// <summary>
    /// Returns true only if every blocker key is in _throughBlockers. An empty set would also give
    /// true, which is why the caller checks Count first.
    /// </summary>
    private bool IsThroughBlockers(Cell cell)
    {
        foreach (var blocker in cell.Blockers)
        {
            if (!_throughBlockers.Contains(blocker.Key))
            {
                return false;
            }
        }

        return true;
    }

    private List<Bird> GetBirds()
    {
        var result = new List<Bird>();

        var cells = _fieldRepository.Cells;
        var firstDimension = cells.GetLength(0);
        var secondDimension = cells.GetLength(1);

        for (int i = 0; i < firstDimension; i++)
        {
            for (int j = 0; j < secondDimension; j++)
            {
                var cell = cells[i, j];

                // Birds under blockers are left out, so they neither escape nor move.
                if (cell.Item == null || cell.Item.ItemType != ItemType.Bird || cell.IsUnderBlockers())
                {
                    continue;
                }

                result.Add(cell.Item as Bird);
            }
        }

        return result;
    }
}
