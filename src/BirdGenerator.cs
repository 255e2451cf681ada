/*
 * Spawns a bird of a randomly drawn color at one fixed cell once enough tiles have been destroyed.
 * Initialize subscribes to destroyed-item events and loads the limits. Each destroyed tile raises
 * a counter that CanGenerate compares with Step. A successful generation resets that counter and
 * spends one remaining item. Dispose removes the subscription.
 */
using System.Collections.Generic;

public class BirdGenerator : BaseGenerator
{
  private readonly IItemsFactory _itemsFactory;
  private readonly FieldRepository _fieldRepository;
  private readonly ITaskModel _taskModel;
  private readonly IItemsDestroyController _itemsDestroyController;
  private BirdGeneratorData _data;
  /// <summary>
  /// Tiles destroyed since the last bird was made. It is reset to 0 on each generation and compared
  /// with Step.
  /// </summary>
  private int _destroyedItemsCount;
  /// <summary>
  /// Generations left out of GenerationAmount. It is still decremented when IsInfinityCount is set,
  /// and in that case it is not used.
  /// </summary>
  private int _itemsLeft;

  public BirdGenerator(IItemsFactory itemsFactory, FieldRepository fieldRepository, ITaskModel taskModel, IItemsDestroyController itemsDestroyController)
  {
    _itemsFactory = itemsFactory;
    _fieldRepository = fieldRepository;
    _taskModel = taskModel;
    _itemsDestroyController = itemsDestroyController;
  }

  #region Override
  public override GeneratorType Type { get { return GeneratorType.Bird; } }

  /// <summary>
  /// Must run before TryToGenerate because the other methods read _data. The subscription added
  /// here is removed only in Dispose.
  /// </summary>
  public override void Initialize(BaseGeneratorData generatorData)
  {
    _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
    _data = generatorData as BirdGeneratorData;
    _itemsLeft = _data.GenerationAmount;
  }

  public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
  {
    if (!CanGenerate())
    {
      return null;
    }

    // Counting restarts from zero, so with Step 3 another three tiles must be destroyed before the
    // next bird.
    _destroyedItemsCount = 0;
    _itemsLeft--;

    Cell cell = _fieldRepository.GetCell(_data.Coords);

    // The item at the spawn cell is reported for task checking before it is released and replaced
    // by the bird.
    EventPublisher.Publish(new Events.GameEvents.CheckTask(cell.Item, true));
    _itemsFactory.ReleaseItem(cell.Item);

    BirdData data = new BirdData(_data.GetRandomColor());
    BaseItem result = _itemsFactory.GetItem(ItemType.Bird, data, _data.Coords, ItemInitializationType.AtRuntime);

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
    // A MaxOnField of 0 means no field limit. With MaxOnField 2 and two birds counted, this gives
    // false. With MaxOnField 0, it passes whatever the count.
    bool result = (GetBirdsCountOnField() < _data.MaxOnField || _data.MaxOnField == 0) && (_itemsLeft > 0 || _data.IsInfinityCount) && _destroyedItemsCount >= _data.Step;

    Cell cell = _fieldRepository.GetCell(_data.Coords);
    // The spawn cell must hold a tile or a petard that is not under blockers; anything else blocks
    // generation.
    if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Petard))
    {
      result = false;
    }

    List<LevelTarget> list = _taskModel.CurrentTargets.FindAll(c => c.Type == TaskType.Bird);

    // Blocks only when there is at least one bird target, every bird target has Quantity 0 or
    // less, and StopIfTaskCompleted is set. With no bird target, this check never blocks.
    bool quantityZero = true;
    foreach (var item in list)
    {
      if (item.Quantity > 0)
      {
        quantityZero = false;
      }
    }
    if (list.Count > 0)
    {
      if (quantityZero && _data.StopIfTaskCompleted)
        result = false;
    }

    return result;
  }
  /// <summary>
  /// Birds hidden under a Box or Wreath blocker are left out, so they don't count toward
  /// MaxOnField.
  /// </summary>
  private int GetBirdsCountOnField()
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
        if (cell.Item != null && cell.Item.ItemType == ItemType.Bird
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
