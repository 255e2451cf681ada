/*
 * Runs the level's goals: at scene start it loads the level's targets into the shared TaskModel,
 * seeds the move count, and sends a start analytics event. During play, CheckTasksForItem matches
 * each cleared item to the first fitting target, counts it down, animates the item toward the task
 * panel, and sets TaskModel.IsWin once every target reaches zero. WinGame and LoseGame record the
 * result through UserDataHolder.EndBattle and then show the win or defeat flow. Initialize must
 * run before any other member, because those members read _gameParams, _task and the target list
 * that it sets up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Events.GameEvents;
using Game.Task.Events;
using UnityEngine;
using Windows;
using Zenject;

public class TaskController : ITaskController, IInitializable, IDisposable
{
    private readonly IAnalyticsController _analyticsController;
    private readonly TaskView _view;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly FieldGenerator _fieldGenerator;
    private readonly TaskPanel _taskPanel;
    private readonly TaskItemFactory _taskItemFactory;
    private readonly IMovesController _movesController;
    private readonly IScoreController _scoreController;
    private readonly IWindowsController _windowsController;
    private readonly CrossPromoController _crossPromoController;
    private readonly IFBStatController _fbStatController;
    private readonly TaskModel _taskModel;
    private readonly FieldRepository _fieldRepository;
    private GameParams _gameParams;
    /// <summary>
    /// The level's task as read from the generator; its Moves value is raised by the daily gift
    /// moves in Initialize, and WinGame compares the score with its Bronze, Silver and Gold
    /// thresholds.
    /// </summary>
    private TaskData _task;
    /// <summary>
    /// Kept in a field because the defeat window may open later, as a callback from the cross-promo
    /// banner, after LoseGame has returned.
    /// </summary>
    private LevelDefeatCallReason _levelDefeatCallReason;
    /// <summary>
    /// True when any target is in unknown mode; collected items then fly to the stone eater rather
    /// than to their panel node.
    /// </summary>
    private bool _isStoneEaterMode;
    private Vector3 _stoneEaterPosition;

    public TaskController(
        TaskView view,
        IAnalyticsController analyticsController,
        SceneParamsRepository sceneParamsRepository,
        FieldGenerator fieldGenerator,
        TaskPanel taskPanel,
        TaskItemFactory taskItemFactory,
        IMovesController movesController,
        IScoreController scoreController,
        IWindowsController windowsController,
        CrossPromoController crossPromoController,
        IFBStatController fbStatController,
        TaskModel taskModel,
        FieldRepository fieldRepository
    )
    {
        _analyticsController = analyticsController;
        _view = view;
        _sceneParamsRepository = sceneParamsRepository;
        _fieldGenerator = fieldGenerator;
        _taskPanel = taskPanel;
        _taskItemFactory = taskItemFactory;
        _movesController = movesController;
        _scoreController = scoreController;
        _windowsController = windowsController;
        _crossPromoController = crossPromoController;
        _fbStatController = fbStatController;
        _taskModel = taskModel;
        _fieldRepository = fieldRepository;
    }

    /// <summary>
    /// The order matters here: gift moves are added to the task before the moves controller is
    /// seeded, so the player starts with the level's moves plus the gift.
    /// </summary>
    public void Initialize()
    {
        UserDataHolder.DecreaseLives();
        UserDataHolder.MovesPurchasesCount = 0;
        
        _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        UserDataHolder.LastPlayedLevel = _gameParams.Level;
        UserDataHolder.LastPlayedSeason = _gameParams.Season;
        
        _task = _fieldGenerator.LevelData.Task;
        _task.Moves += UserDataHolder.ConsumeEverydayGiftMoves();
        _movesController.InitializeMoves(_task.Moves);

        _taskModel.CurrentTargets = new List<LevelTarget>();
        // The live targets are the Clone results, not the level data's own target objects, so
        // counting them down leaves the level's task untouched.
        _task.Targets.ForEach(c => _taskModel.CurrentTargets.Add(c.Clone()));
        _view.TaskPanel.Initialize(CurrentTargets);

        _isStoneEaterMode = _taskModel.CurrentTargets.Any(t => t.IsUnknownMode);
        if (_isStoneEaterMode)
        {
            // Expects at least one StoneEater on the field whenever a target is in unknown mode,
            // because only the first one's position is read. That point is shifted by 30 and -30
            // on x and y.
            var stoneEaters = _fieldRepository.GetAllBlockers<StoneEater>(ItemType.StoneEater);
            _stoneEaterPosition = _view.TaskParent
                .TransformPoint(stoneEaters[0].Coords.GetLocalPosition())
                .AddXY(30, -30);
        }
        
        var attempt = UserDataHolder.GetLevelAttempt(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

        // Attempts above 2 send the new-game event; attempts of 0, 1 or 2 send the replay event
        // with the attempt number.
        if (attempt > 2)
            _analyticsController.SendNewGameEvent(_gameParams.Season, _taskModel.CurrentTargets);
        else
            _analyticsController.SendReplayGameEvent(_taskModel.CurrentTargets, attempt);
    }

    public void Dispose()
    {
    }

    public List<LevelTarget> CurrentTargets => _taskModel.CurrentTargets;

    /// <summary>
    /// Targets whose Type matches but which are not a T still get added, as null, because of the as
    /// cast.
    /// </summary>
    public List<T> GetCurrentTargetsOfType<T>(TaskType taskType) where T : LevelTarget
    {
        var result = new List<T>();
        foreach (var t in _taskModel.CurrentTargets)
            if (t.Type == taskType)
                result.Add(t as T);
        return result;
    }
    
    /// <summary>
    /// Returns false when no target has this type. When returnFalseIfComplete is true, it returns
    /// true only if some matching target still has a Quantity above zero.
    /// </summary>
    public bool IsInTask(TaskType taskType, bool returnFalseIfComplete)
    {
        var currentTarget = _taskModel.CurrentTargets
            .Where(target => target.Type == taskType)
            .ToList();
        if (currentTarget.Count == 0) return false;
        if (!returnFalseIfComplete) return true;
        
        return currentTarget.Any(target => target.Quantity > 0);
    }

    /// <summary>
    /// Called for each cleared item. Items with no target, items whose target is already at zero,
    /// and items whose target is in unknown mode change nothing.
    /// </summary>
    public void CheckTasksForItem(BaseItem item)
    {
        LevelTarget target = GetTargetForItem(item);
        
        if (target == null || target.Quantity == 0 || target.IsUnknownMode) return;

        target.Quantity--;
        AnimateTaskItem(item, _taskPanel.GetTaskNode(target));
        // For example, a target at Quantity 1 drops to 0, so this plays the complete sound,
        // publishes TaskCompleted, and sets IsWin if every other target is already at zero.
        SoundController.Play(target.Quantity != 0 ? SoundType.g_task_collect : SoundType.g_task_complete);
        
        if (target.Quantity == 0)
            EventPublisher.Publish(new TaskCompleted());
        if (CheckAllTasksComplete())
            _taskModel.IsWin = true;
    }
    
    /// <summary>
    /// Adds to the current local position, so repeated calls add up.
    /// </summary>
    public void FixParentPosition(Vector3 position) =>
        _view.TaskParent.transform.localPosition += position;

    public void WinGame() 
    {
        var levelType = _gameParams.LevelType;
        var seasonNumber = _gameParams.Season;
        var levelNumber = _gameParams.Level;
        var data = new LevelEndData
        {
            IsWin = true, 
            Type = levelType,
            Points = 1, 
            Season = seasonNumber,
            LevelNumber = levelNumber
        };
        var openLevel = UserDataHolder.GetOpenedLevel();
        var openSeason = openLevel.OpenedSeason;
        var openLevelNumber = openLevel.OpenedLevel;
        // Puts a season and a level on one scale: season times MAX_LEVEL_IN_SEASON plus level. A
        // later season outranks an earlier one as long as level numbers stay below that constant.
        var openedLvlValue = Constants.MAX_LEVEL_IN_SEASON * openSeason + openLevelNumber;
        var levelValue = Constants.MAX_LEVEL_IN_SEASON * seasonNumber + levelNumber;
        // The achieved-level stat is logged only for normal levels won at or beyond the furthest
        // opened level.
        if (levelType == LevelType.Normal && (seasonNumber > openSeason || (seasonNumber == openSeason && levelValue >= openedLvlValue)))
            _fbStatController.LogAchievedLevelEvent(levelValue);
            
        // Each threshold is checked on its own. With Bronze 1000, Silver 2000 and Gold 3000, a
        // score of 2500 passes two checks and earns 2 stars.
        var stars = 0;
        if (_scoreController.Score >= _task.Bronze)
            ++stars;
        if (_scoreController.Score >= _task.Silver)
            ++stars;
        if (_scoreController.Score >= _task.Gold)
            ++stars;
        
        data.Stars = stars;
        // Replaces the placeholder Points of 1 with the real score before the result is stored.
        data.Points = _scoreController.Score;

        var result = UserDataHolder.EndBattle(data);
        // The coroutine runs on the view MonoBehaviour, because this controller is not a
        // component.
        _view.StartCoroutine(ShowWinWindowAfterPause(result));
    }

    public void LoseGame(LevelDefeatCallReason callReason)
    {
        _levelDefeatCallReason = callReason;
        var data = new LevelEndData
        {
            IsWin = false,
            Type = _gameParams.LevelType,
            Points = 1,
            Season = _gameParams.Season,
            LevelNumber = _gameParams.Level
        };
        data.Stars = 0;
        data.Points = _scoreController.Score;
        UserDataHolder.EndBattle(data);

        // If a cached banner is shown, OpenLevelDefeatWindow is handed to it as the callback.
        // Otherwise the defeat window opens at once.
        if (!_crossPromoController.ShowCachedBanner(OpenLevelDefeatWindow, CrossPromoCallReason.AfterFirstLevel)) 
            OpenLevelDefeatWindow();
    }

    /// <summary>
    /// An empty target list counts as complete.
    /// </summary>
    public bool IsAllTargetsCompleted()
    {
        foreach (LevelTarget t in _taskModel.CurrentTargets)
        {
            if (t.Quantity > 0)
                return false;
        }
        return true;
    }

    private void OpenLevelDefeatWindow()
    {
        _windowsController.OpenWindow(WindowType.LevelDefeat, new LevelDefeatWindowParams(_levelDefeatCallReason));
        EventPublisher.Publish(new Events.GameEvents.GameLostEvent());
    }

    private IEnumerator ShowWinWindowAfterPause(EndBattleResult result)
    {
        // WaitForSeconds uses scaled time, so a timeScale of zero would hold the request back.
        yield return new WaitForSeconds(0.5f);
        EventPublisher.Publish(new WinWindowRequested(_gameParams.Season, _gameParams.Level,
            _gameParams.LevelType, result));
    }

    private bool CheckAllTasksComplete()
    {
        foreach (var target in _taskModel.CurrentTargets)
        {
            if (target.Quantity > 0) return false;
        }

        return true;
    }

    private void AnimateTaskItem(BaseItem item, TaskPanelNode panelNode)
    {
        // A Treasure runs its own flight to the panel node. The Unity object check treats both
        // null and destroyed objects as false.
        var treasure = item as Treasure;
        if (treasure)
        {
            treasure.Fly(panelNode);
            return;
        }
        // Takes a pooled item from the factory. OnTaskItemMoveFinished returns it to the pool when
        // its move ends.
        AnimatedTaskItem taskItem = _taskItemFactory.GetInstance();
        taskItem.transform.parent = _view.TaskParent;
        taskItem.transform.localPosition = item.Coords.GetLocalPosition();
        var targetPos = _isStoneEaterMode
            ? _stoneEaterPosition
            : panelNode.transform.position;
        taskItem.SetDataAndAnimate(targetPos, panelNode, OnTaskItemMoveFinished, _isStoneEaterMode);
    }

    private void OnTaskItemMoveFinished(AnimatedTaskItem item)
    {
        _taskItemFactory.ReleaseInstance(item);
    }
    
    /// <summary>
    /// Scans the targets in list order and returns the first one that matches, or null if none
    /// does. A target whose color or subtype is Any accepts every item of its kind.
    /// </summary>
    private LevelTarget GetTargetForItem(BaseItem item)
    {
        foreach (LevelTarget target in _taskModel.CurrentTargets)
        {
            switch (target.Type)
            {
                case TaskType.Tile:
                    // Inside this switch, continue moves on to the next target, and so does break
                    // once the switch is left, so a failed match at either point keeps the scan
                    // going.
                    if (item.ItemType != ItemType.Tile) continue;
                    // Expects Tile, Bird, Petard, Spirit and ElfGirl targets to be
                    // ColoredLevelTarget, Yeti targets to be YetiLevelTarget and Cookie targets to
                    // be CookieLevelTarget.
                    ItemColor color = (target as ColoredLevelTarget).Color;
                    if (color == ItemColor.any || item.GetColorableProperty().Color == color)
                        return target;
                    break;
                case TaskType.Yeti:
                    if (item.ItemType != ItemType.Yeti) continue;
                    YetiType yetiType = (target as YetiLevelTarget).YetiType;
                    var yeti = item as Yeti;
                    if (yetiType == YetiType.Any || yeti.Data.Type == yetiType)
                        return target;
                    break;
                case TaskType.Ice:
                    if (item.ItemType == ItemType.Ice)
                        return target;
                    break;
                case TaskType.Bird:
                    if (item.ItemType != ItemType.Bird) continue;
                    color = (target as ColoredLevelTarget).Color;
                    if (color == ItemColor.any || item.GetColorableProperty().Color == color)
                        return target;
                    break;
                case TaskType.DownItem:
                    if (item.ItemType == ItemType.DownItem)
                        return target;
                    break;
                case TaskType.Elf:
                    if (item.ItemType == ItemType.Elf)
                        return target;
                    break;
                case TaskType.Diamond:
                    if (item.ItemType == ItemType.Diamond)
                        return target;
                    break;
                case TaskType.Petard:
                    if (item.ItemType != ItemType.Petard) continue;
                    color = (target as ColoredLevelTarget).Color;
                    if (color == ItemColor.any || item.GetColorableProperty().Color == color)
                        return target;
                    break;
                case TaskType.Spirit:
                    if (item.ItemType != ItemType.Spirit) continue;
                    color = (target as ColoredLevelTarget).Color;
                    if (color == ItemColor.any || item.GetColorableProperty().Color == color)
                        return target;
                    break;
                case TaskType.Cookie:
                    if (item.ItemType != ItemType.Cookie) continue;
                    CookieType cookieType = (target as CookieLevelTarget).CookieType;
                    if (cookieType == CookieType.Any || cookieType == (item as Cookie).Type)
                        return target;
                    break;
                case TaskType.Snow:
                    if (item.ItemType == ItemType.Snow)
                        return target;
                    break;
                case TaskType.Sweet:
                    if (item.ItemType == ItemType.Sweet)
                        return target;
                    break;
                case TaskType.ElfGirl:
                    if (item.ItemType != ItemType.ElfGirl) continue;
                    color = (target as ColoredLevelTarget).Color;
                    if (color == ItemColor.any || item.GetColorableProperty().Color == color)
                        return target;
                    break;
                case TaskType.Wreath:
                    if (item.ItemType == ItemType.Wreath)
                        return target;
                    break;
                case TaskType.Garland:
                    if (item.ItemType == ItemType.Garland)
                        return target;
                    break;
                case TaskType.Blizzard:
                    if (item.ItemType == ItemType.Blizzard)
                        return target;
                    break;
                case TaskType.Treasure:
                    if (item.ItemType == ItemType.Treasure)
                        return target;
                    break;
                // An unhandled target type logs an error, and the scan goes on to the next target.
                default:
                    Debug.LogError($"No implementation for {target.Type}");
                    break;
            }
        }
        return null;
    }
}
