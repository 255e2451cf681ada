/*
 * Drives the level's opening sequence and owns the scene's event handler registrations. Initialize
 * registers the handlers and starts a coroutine on the view that waits, publishes
 * SceneInitialized, and opens the level task window. It then polls every frame until the window's
 * close callback sets a flag. Next it scales in the field cells and, when the level data has any
 * bag, the bags line. Only then does it set IsFieldInitialized and publish FieldInitialized.
 * Dispose removes the same eight handler types that Initialize adds.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;
using System.Collections.Generic;
using Events;
using Events.GameEvents;
using EventHandlers.GameEventHandlers;
using Game;
using Game.Task.Signals;
using Windows;

public class GameController : IInitializable, System.IDisposable
{
    private readonly GameView _view;
    private readonly IWindowsController _windowsController;
    private readonly IAdsController _adsController;
    private readonly IActionsController _actionsController;
    private readonly FieldRepository _fieldRepository;
    private readonly FieldGenerator _fieldGenerator;
    private readonly IScenesController _scenesController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IItemsFactory _itemsFactory;

    /// <summary>
    /// Public and writable; it stays false until the opening sequence ends, and InputController
    /// reports no control available while it is false.
    /// </summary>
    public bool IsFieldInitialized;
    /// <summary>
    /// Set only by the level task window's close callback; the opening coroutine polls it once per
    /// frame.
    /// </summary>
    private bool _isLevelTaskWindowClosed;

    public GameController(
        GameView view,
        IWindowsController windowsController,
        IAdsController adsController,
        IActionsController actionsController,
        FieldRepository fieldRepository,
        FieldGenerator fieldGenerator,
        IScenesController scenesController,
        SceneParamsRepository sceneParamsRepository,
        IItemsFactory itemsFactory
    )
    {
        _view = view;
        _windowsController = windowsController;
        _adsController = adsController;
        _actionsController = actionsController;
        _fieldRepository = fieldRepository;
        _fieldGenerator = fieldGenerator;
        _scenesController = scenesController;
        _sceneParamsRepository = sceneParamsRepository;
        _itemsFactory = itemsFactory;
    }

    /// <summary>
    /// Opens the info window in its mixer variant and hands the callback to the window params; when
    /// the callback runs is up to the window controller.
    /// </summary>
    public void ShowMixWindow(System.Action callback)
    {
        _windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, callback));
    }

    public void ShowMenuButtons(bool value)
    {
        _view.ExitButton.SetActive(value);
        _view.SettingsButton.SetActive(value);
    }

    public void Initialize()
    {
        // Dispose removes exactly this list of handler types, so the two lists must be kept in
        // step when a handler is added or dropped.
        EventSubscriptions.Add<ShowWinWindow>();
        EventSubscriptions.Add<UpdateCoins>();
        EventSubscriptions.Add<SwitchLevelMode>();
        EventSubscriptions.Add<OpenSettingsWindow>();
        EventSubscriptions.Add<OpenLevelExitWindow>();
        EventSubscriptions.Add<GenerateRandomSuperTiles>();
        EventSubscriptions.Add<HandleFieldInitialized>();
        EventSubscriptions.Add<HandleGarlandsFirstIndex>();

        _adsController.ReportSessionStarted();
        _actionsController.IncreaseGamesCount();

        // The coroutine runs on the view's MonoBehaviour, since this plain class has no frame loop
        // of its own; disabling or destroying the view ends the sequence.
        _view.StartCoroutine(StartAnimationsCoroutine());
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<ShowWinWindow>();
        EventSubscriptions.Remove<UpdateCoins>();
        EventSubscriptions.Remove<SwitchLevelMode>();
        EventSubscriptions.Remove<OpenSettingsWindow>();
        EventSubscriptions.Remove<OpenLevelExitWindow>();
        EventSubscriptions.Remove<GenerateRandomSuperTiles>();
        EventSubscriptions.Remove<HandleFieldInitialized>();
        EventSubscriptions.Remove<HandleGarlandsFirstIndex>();
    }

    private IEnumerator StartAnimationsCoroutine()
    {
        yield return _view.StartCoroutine(InitializingSceneDelayCoroutine());

        // The task window opens 1.2 seconds after start: 1 second in
        // InitializingSceneDelayCoroutine plus 0.2 here.
        yield return new WaitForSeconds(0.2f);

        _windowsController.OpenWindow(
            WindowType.LevelTask,
            new LevelTaskWindowParams(OnLevelTaskWindowClosed)
        );

        // If the window never invokes its callback, this loop never exits, the field never appears
        // and IsFieldInitialized stays false.
        while (!_isLevelTaskWindowClosed)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.1f);

        yield return _view.StartCoroutine(AnimationFieldCoroutine());

        // Turned on only after every cell has been scaled in.
        _itemsFactory.AppearNewItems = true;

        // Bags is read as a set of flags, and with no true entry the bags animation is skipped.
        // Both branches set the flag and publish FieldInitialized once, so each run publishes it
        // exactly once.
        if (!_fieldGenerator.LevelData.Bags.Contains(true))
        {
            IsFieldInitialized = true;
            EventPublisher.Publish(new FieldInitialized());
            yield break;
        }
        
        yield return _view.StartCoroutine(AnimationBagsCoroutine());
        IsFieldInitialized = true;
        EventPublisher.Publish(new FieldInitialized());
    }

    private void OnLevelTaskWindowClosed()
    {
        _isLevelTaskWindowClosed = true;
    }

    IEnumerator InitializingSceneDelayCoroutine()
    {
        yield return new WaitForSeconds(1f);
        EventPublisher.Publish(new SceneInitialized());
    }

    /// <summary>
    /// Starts a 0.2-second scale tween on every bag at once and waits a single frame, so
    /// FieldInitialized is published while the bags are still growing.
    /// </summary>
    private IEnumerator AnimationBagsCoroutine()
    {
        foreach (GameObject bag in _view.BagsLine)
        {
            bag.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Reveals one cell per frame. OneByOne walks row by row, with v as the row and h as the
    /// column, taking FIELD_SIZE squared frames; the other mode fans out by column.
    /// </summary>
    private IEnumerator AnimationFieldCoroutine()
    {
        Cell[,] cells = _fieldRepository.Cells;
        FieldAppearanceType appearance = _fieldGenerator.LevelData.FieldAppearance;

        // Counts revealed cells; only the column-fan branch uses it, as the stop condition of its
        // loop.
        int index = 0;

        if (appearance == FieldAppearanceType.OneByOne)
        {
            for (int v = 0; v < Constants.FIELD_SIZE; v++)
            {
                for (int h = 0; h < Constants.FIELD_SIZE; h++)
                {
                    AnimateAppearance(h, v);

                    index++;
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            // Otherwise columns fan outward from the pair 4 and 5, each pass covering every row;
            // there is no column 9, so the last pass covers column 0 alone.
            int rowStart = 0, rowEnd = Constants.FIELD_SIZE, leftColumn = 4, rightColumn = 5;

            // Loop exits once the count reaches 81. Example: the first pass covers columns 4 and 5
            // across rows 0..8, which is 18 cells; the last covers column 0 across rows 0..8,
            // which is 9.
            while (index < 81)
            {
                for (int v = rowStart; v < rowEnd; v++)
                {
                    AnimateAppearance(leftColumn, v);

                    index++;
                    yield return new WaitForEndOfFrame();
                }

                // The column bound sits in the loop condition, so the right pass runs zero times
                // once rightColumn leaves the field, and nothing is indexed past the edge.
                for (int v = rowStart; rightColumn < Constants.FIELD_SIZE && v < rowEnd; v++)
                {
                    AnimateAppearance(rightColumn, v);

                    index++;
                    yield return new WaitForEndOfFrame();
                }

                leftColumn--;
                rightColumn++;
            }
        }
    }

    /// <summary>
    /// i is the column and j the row. The view's Cells list is flattened row-major: with a field
    /// size of 9, cell (3, 2) is entry 2*9+3 = 21. The repository array is indexed [column, row].
    /// </summary>
    private void AnimateAppearance(int i, int j)
    {
        _view.Cells[j * Constants.FIELD_SIZE + i]
            .transform
            .DOScale(1f, 0.2f)
            .SetEase(Ease.OutCirc);

        Cell cell = _fieldRepository.Cells[i, j];

        // Substrate items under a hiding blocker are not scaled in here.
        if (!cell.IsUnderHidingBlocker())
        {
            foreach (BaseItem substrateItem in cell.Substrate.Values)
            {
                substrateItem.transform
                    .DOScale(1f, 0.2f)
                    .SetEase(Ease.OutCirc);
            }
        }

        if (cell.Item != null)
        {
            cell.Item.AnimateAppearance();
        }

        // Blockers is enumerated as key/value pairs, and each blocker runs its own appearance
        // animation whether or not it hides the cell.
        foreach (var blocker in cell.Blockers)
        {
            blocker.Value.AnimateAppearance();
        }
    }
}
