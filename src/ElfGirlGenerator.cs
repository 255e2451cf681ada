/*
 * Places an ElfGirl item on one fixed cell each time enough Tile items have been destroyed.
 * Initialize must run first: it loads the settings and subscribes to destroy events, which count
 * Tile destructions. TryToGenerate checks CanGenerate, resets that count, and swaps the cell's
 * current item for a new ElfGirl with a random color. Dispose drops the subscription.
 */
using System.Linq;
using Zenject;

public class ElfGirlGenerator : BaseGenerator
{
    private ElfGirlGeneratorData _data;
    /// <summary>
    /// Tile destructions since the last spawn; compared against the data's Step and reset to zero
    /// on each spawn.
    /// </summary>
    private int _destroyedItemsCount;
    /// <summary>
    /// Spawns still allowed; ignored when IsInfinityCount is set. With Step 3 and GenerationAmount
    /// 2, spawns happen after the 3rd and 6th Tile destruction and then stop.
    /// </summary>
    private int _itemsLeft;
    private readonly IItemsFactory _itemsFactory;
    private readonly FieldRepository _fieldRepository;
    private readonly ITaskModel _taskModel;
    private readonly IItemsDestroyController _itemsDestroyController;

    public ElfGirlGenerator(IItemsFactory itemsFactory,
        FieldRepository fieldRepository,
        ITaskModel taskModel, 
        IItemsDestroyController itemsDestroyController)
    {
        _itemsFactory = itemsFactory;
        _fieldRepository = fieldRepository;
        _taskModel = taskModel;
        _itemsDestroyController = itemsDestroyController;
    }

    public override GeneratorType Type { get { return GeneratorType.ElfGirl; } }

    public override void Initialize(BaseGeneratorData data)
    {
        _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
        _data = data as ElfGirlGeneratorData;
        _itemsLeft = _data.GenerationAmount;    
    }

    public override BaseItem TryToGenerate(BaseGenerationSettings settings = null) 
    {
        if (!CanGenerate())
            return null;

        _destroyedItemsCount = 0;
        _itemsLeft -= 1;

        Cell cell = _fieldRepository.GetCell(_data.Coords);

        // The Tile or Petard that passed CanGenerate goes back to the factory before the ElfGirl
        // takes its place.
        _itemsFactory.ReleaseItem(cell.Item);

        var settedData = new ElfGirlData(_data.GetRandomColor());

        BaseItem newItem = _itemsFactory.GetItem(ItemType.ElfGirl, settedData, _data.Coords,
            ItemInitializationType.AtRuntime);

        _fieldRepository.AddAsItem(newItem, _data.Coords);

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

        _destroyedItemsCount += 1;
    }

    private bool CanGenerate()
    {
        // MaxOnField 0 means no cap on how many ElfGirls may be on the field.
        var result = (_itemsLeft > 0 || _data.IsInfinityCount) &&
                     _destroyedItemsCount >= _data.Step &&
                     (_data.MaxOnField == 0 || GetElfGirlsCountOnField() < _data.MaxOnField);

        Cell cell = _fieldRepository.GetCell(_data.Coords);

        // The target cell must hold a Tile or Petard and not be under blockers, or nothing spawns.
        if (cell.Item == null ||
            cell.IsUnderBlockers() ||
            (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Petard))
        {
            result = false;
        }

        LevelTarget target = _taskModel.CurrentTargets.FirstOrDefault(c => c.Type == TaskType.ElfGirl);

        // With no ElfGirl target, taskCompleted stays false and StopIfTaskCompleted has no effect.
        bool taskCompleted = target != null && target.Quantity == 0;

        if (taskCompleted && _data.StopIfTaskCompleted)
            result = false;

        return result;
    }

    private int GetElfGirlsCountOnField()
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

                // Counts only ElfGirls not covered by a Box or Wreath blocker.
                if (cell.Item != null &&
                    cell.Item.ItemType == ItemType.ElfGirl && 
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
