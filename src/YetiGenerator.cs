/*
 * Spawns a Yeti as a blocker once enough Tile items have been destroyed. Initialize loads
 * YetiGeneratorData and subscribes to destroy events, which count Tile destructions. TryToGenerate
 * takes its target cell from YetiGenerationSettings, checks CanGenerate, and creates the Yeti at
 * the lair's position. Dispose unsubscribes.
 */
using Zenject;

public class YetiGenerator : BaseGenerator
{
    private YetiGeneratorData _data;
    /// <summary>
    /// Tile destructions since the last spawn; reset to zero whenever a Yeti is created.
    /// </summary>
    private int _destroyedBaseItemsCount;
    /// <summary>
    /// Spawns still allowed unless IsInfinityCount is set. GenerationAmount 3 allows three Yetis.
    /// </summary>
    private int _itemsCountLeft;

    private YetiGenerationSettings _settings;

    private readonly IItemsFactory _itemsFactory;
    private readonly FieldRepository _fieldRepository;
    private readonly ITaskModel _taskModel;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly PositionHelper _positionHelper;

    public YetiGenerator(IItemsFactory itemsFactory, FieldRepository fieldRepository, ITaskModel taskModel,
        IItemsDestroyController itemsDestroyController, PositionHelper positionHelper)
    {
        _itemsFactory = itemsFactory;
        _fieldRepository = fieldRepository;
        _taskModel = taskModel;
        _itemsDestroyController = itemsDestroyController;
        _positionHelper = positionHelper;
    }

    /// <summary>
    /// The lair cell from the data, which can differ from the cell the Yeti is placed on.
    /// </summary>
    public ItemCoords Coords
    {
        get { return _data.Coords; }
    }

    public override GeneratorType Type
    {
        get { return GeneratorType.Yeti; }
    }

    public override void Initialize(BaseGeneratorData data)
    {
        _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
        _data = data as YetiGeneratorData;
        _itemsCountLeft = _data.GenerationAmount;
    }

    /// <summary>
    /// Callers must pass YetiGenerationSettings, because its Coords is read once the checks pass.
    /// </summary>
    public override BaseItem TryToGenerate(BaseGenerationSettings settings)
    {
        _settings = settings as YetiGenerationSettings;

        if (!CanGenerate())
            return null;

        _destroyedBaseItemsCount = 0;
        _itemsCountLeft -= 1;

        var yetiData = new YetiData(_data.GetYetiType());

        // The item belongs to the settings' cell but starts at the lair's local position, moved
        // one unit toward the camera on z so it draws in front.
        BaseItem newItem = _itemsFactory.GetItemAndSetPosition(ItemType.Yeti, yetiData, _settings.Coords,
            _positionHelper.GetLocalPosition(_data.Coords, ItemType.YetiLair).AddZ(-1));

        // Registered as a blocker, so it sits over the cell's existing item instead of replacing
        // it.
        _fieldRepository.AddAsBlocker(newItem, _settings.Coords);

        return newItem;
    }

    public override void Dispose()
    {
        base.Dispose();
        _itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
    }

    private void OnItemDestroyed(BaseItem item)
    {
        if (item.ItemType != ItemType.Tile)
            return;

        _destroyedBaseItemsCount += 1;
    }

    private bool CanGenerate()
    {
        // MaxOnField 0 means no cap on how many Yetis may be on the field.
        bool result = _destroyedBaseItemsCount >= _data.Step &&
                       (_data.MaxOnField == 0 || GetYetiCountOnField() < _data.MaxOnField) &&
                       (_data.IsInfinityCount || _itemsCountLeft > 0);
        
        bool yetiTaskCompleted = true;
        var yetiTargets = _taskModel.CurrentTargets.FindAll(c => c.Type == TaskType.Yeti);

        // The task counts as complete only when every Yeti target has Quantity 0 or less. With
        // targets of 0 and 2, generation goes on.
        foreach (var target in yetiTargets)
        {
            if (target.Quantity > 0)
                yetiTaskCompleted = false;
        }

        // With no Yeti targets, StopIfTaskCompleted has no effect.
        if (yetiTargets.Count > 0)
        {
            if (yetiTaskCompleted && _data.StopIfTaskCompleted)
                result = false;
        }

        return result;
    }

    private int GetYetiCountOnField()
    {
        var result = 0;

        Cell cell;
        var cells = _fieldRepository.Cells;
        var firstDimention = cells.GetLength(0);
        var secondDimention = cells.GetLength(1);

        for (var i = 0; i < firstDimention; i++)
        {
            for (var j = 0; j < secondDimention; j++)
            {
                cell = cells[i, j];

                // Counts cells that have an item and a Yeti blocker and are not covered by a Box
                // or Wreath.
                if (cell.Item != null &&
                    cell.Blockers != null &&
                    cell.Blockers.ContainsKey(ItemType.Yeti) && 
                    !cell.Blockers.ContainsKey(ItemType.Box) && 
                    !cell.Blockers.ContainsKey(ItemType.Wreath))
                {
                    result += 1;
                }
            }
        }

        return result;
    }
}
