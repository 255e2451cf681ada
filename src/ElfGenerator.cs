/*
 * Spawns an elf at one fixed cell whenever enough tiles have been destroyed, with no color draw.
 * Initialize subscribes to destroyed-item events and Dispose unsubscribes. Destroyed tiles are
 * counted against Step, and each generation resets that count and spends one remaining item.
 */
using System.Linq;

public class ElfGenerator : BaseGenerator
{
  private readonly IItemsFactory _itemsFactory;
  private readonly FieldRepository _fieldRepository;
  private readonly ITaskModel _taskModel;
  private readonly IItemsDestroyController _itemsDestroyController;
  private ElfGeneratorData _data;
  private int _destroyedItemsCount;
  private int _itemsLeft;

  public ElfGenerator(IItemsFactory itemsFactory, FieldRepository fieldRepository, ITaskModel taskModel, IItemsDestroyController itemsDestroyController)
  {
    _itemsFactory = itemsFactory;
    _fieldRepository = fieldRepository;
    _taskModel = taskModel;
    _itemsDestroyController = itemsDestroyController;
  }

  #region Override
  public override GeneratorType Type { get { return GeneratorType.Elf; } }

  public override void Initialize(BaseGeneratorData data)
  {
    _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
    _data = data as ElfGeneratorData;
    _itemsLeft = _data.GenerationAmount;
  }

  public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
  {
    if (!CanGenerate())
    {
      return null;
    }

    // Resetting the counter means Step more tiles must be destroyed before the next elf.
    // _itemsLeft can fall below zero when IsInfinityCount is set; in that case it is not read.
    _destroyedItemsCount = 0;
    _itemsLeft--;

    Cell cell = _fieldRepository.GetCell(_data.Coords);

    // The replaced item is released without any task check.
    _itemsFactory.ReleaseItem(cell.Item);

    ElfData data = new ElfData();
    BaseItem result = _itemsFactory.GetItem(ItemType.Elf, data, _data.Coords, ItemInitializationType.AtRuntime);

    _fieldRepository.AddAsItem(result, _data.Coords);

    return result;
  }

  public override void Dispose()
  {
    base.Dispose();
    _itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
  }
  #endregion
  #region Private methods
  private void OnItemDestroyed(BaseItem item)
  {
    if (item.ItemType != ItemType.Tile)
    {
      return;
    }

    _destroyedItemsCount++;
  }

  private bool CanGenerate()
  {
    // Because && short-circuits, GetElfsCountOnField scans the field only when the earlier checks
    // pass and MaxOnField is nonzero. A MaxOnField of 0 means no limit.
    bool result = (_itemsLeft > 0 || _data.IsInfinityCount) && _destroyedItemsCount >= _data.Step
      && (_data.MaxOnField == 0 || GetElfsCountOnField() < _data.MaxOnField);

    Cell cell = _fieldRepository.GetCell(_data.Coords);
    if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Petard))
    {
      result = false;
    }

    // Only the first elf target is checked. Generation stops only when that target exists, its
    // Quantity is exactly 0 and StopIfTaskCompleted is set.
    LevelTarget target = _taskModel.CurrentTargets.FirstOrDefault(c => c.Type == TaskType.Elf);
    bool quantityZero = target != null && target.Quantity == 0;
    if (quantityZero && _data.StopIfTaskCompleted)
      result = false;

    return result;
  }

  /// <summary>
  /// Elves under a Box or Wreath blocker are not counted toward MaxOnField.
  /// </summary>
  private int GetElfsCountOnField()
  {
    int count = 0;

    Cell cell;
    Cell[,] cells = _fieldRepository.Cells;
    int sizeX = cells.GetLength(0);
    int sizeY = cells.GetLength(1);

    for (int i = 0; i < sizeX; i++)
    {
      for (int j = 0; j < sizeY; j++)
      {
        cell = cells[i, j];
        if (cell.Item != null && cell.Item.ItemType == ItemType.Elf
          && !cell.Blockers.ContainsKey(ItemType.Box)
          && !cell.Blockers.ContainsKey(ItemType.Wreath))
        {
          count++;
        }
      }
    }

    return count;
  }
  #endregion
}
