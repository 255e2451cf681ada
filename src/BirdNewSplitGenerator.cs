/*
 * Places a bird at one fixed cell on a move schedule, picking colors so each configured color can
 * reach its target amount before its move deadline. TryToGenerate checks used moves against
 * StartStep and Step, then the bird task, then the count of simple birds on the field. It then
 * draws a color, either from configured chances alone or through the weighted schedule. Per-color
 * state lives in _generationData. Its Amount counts down as birds are created, while Chance and
 * Weight are reset before every draw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BirdNewSplitGenerator : BaseGenerator
{
  /// <summary>
  /// Runtime copy of one color entry plus a scratch Weight. Because the values are copied, Amount
  /// can be lowered without touching the serialized entry.
  /// </summary>
  public class GenerationData : BirdNewSplitGeneratorData.GenerationData
  {
    public int Weight;

    public GenerationData(BirdNewSplitGeneratorData.GenerationData serializedData) : base(
      serializedData.Color,
      serializedData.Amount,
      serializedData.Moves,
      serializedData.Chance)
    {
    }
  }

  private readonly FieldRepository _field;
  private readonly IMovesController _movesController;
  private readonly ITaskController _taskController;
  private readonly IItemsFactory _itemsPool;
  private BirdNewSplitGeneratorData _data;
  /// <summary>
  /// Starts at int.MinValue so the Step spacing check passes on the first generation; adding a
  /// positive Step to it does not overflow.
  /// </summary>
  private int _lastGenerationMove = int.MinValue;
  private List<GenerationData> _generationData = new List<GenerationData>();

  public BirdNewSplitGenerator(FieldRepository field, IMovesController movesController, ITaskController taskController, IItemsFactory itemsPool)
  {
    _field = field;
    _movesController = movesController;
    _taskController = taskController;
    _itemsPool = itemsPool;
  }

  public override GeneratorType Type { get { return GeneratorType.BirdNewSplit; } }

  public ItemCoords Coords { get { return _data.Coords; } }

  /// <summary>
  /// Builds _generationData in the same order as _data.Data, because ResetGenerationData pairs the
  /// two lists by index.
  /// </summary>
  public override void Initialize(BaseGeneratorData data)
  {
    _data = data as BirdNewSplitGeneratorData;

    foreach (var serializedData in _data.Data)
    {
      _generationData.Add(new GenerationData(serializedData));
    }
  }

  public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
  {
    // With StartStep 1 and Step 2: nothing at 0 used moves, a bird may come at move 1, and the
    // next one not before move 3.
    if (_movesController.UsedMoves < _data.StartStep)
      return null;

    if (_movesController.UsedMoves < _lastGenerationMove + _data.Step)
      return null;

    bool birdsNeeded = _taskController.IsInTask(TaskType.Bird, _data.StopGenerateIfTaskComplete);
    if (!birdsNeeded)
      return null;

    // There is no zero-means-unlimited case here: a MaxOnField of 0 stops every generation.
    int owlsCount = GetOwlsCountOnField();
    if (owlsCount >= _data.MaxOnField)
      return null;

    // settings is expected to be an OwlNewSplitGenerationSettings, whose IsAnyColor flag chooses
    // between the plain and the scheduled color draw.
    var owlSettings = settings as OwlNewSplitGenerationSettings;
    BaseItem owl;
    if (owlSettings.IsAnyColor)
    {
      owl = GenerateAnyColor();
    }
    else
    {
      owl = GenerateSpecificColor();
    }

    // Recorded only after every gate has passed, so the Step spacing counts from the last actual
    // generation.
    _lastGenerationMove = _movesController.UsedMoves;

    return owl;
  }

  public override void Dispose()
  {
    base.Dispose();
  }

  /// <summary>
  /// Not called by TryToGenerate. It checks that the spawn cell holds a tile or petard free of
  /// blockers and holes.
  /// </summary>
  public bool CanGenerate()
  {
    Cell cell = _field.GetCell(_data.Coords);
    if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
    {
      if (cell.Item.ItemType == ItemType.Tile || cell.Item.ItemType == ItemType.Petard)
        return true;
    }

    return false;
  }

  /// <summary>
  /// Weight is the number of generations still possible before the color's Moves deadline (one per
  /// Step), minus the Amount still needed. For example, Moves 20, 10 used, Step 2 and Amount 3 give
  /// floor(10/2 - 3) = 2. With Amount 7 the result is -2, meaning the color is behind. Once the
  /// deadline has passed, the weight is fixed at -15.
  /// </summary>
  private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
  {
    //For target categories
    foreach (GenerationData data in targetGenerationsData)
    {
      if (_movesController.UsedMoves >= data.Moves)
      {
        //If move count for this category is lower than in target 
        data.Weight = -15;
      }
      else
      {
        //If this category can be generated
        data.Weight = Mathf.FloorToInt(((float)data.Moves - _movesController.UsedMoves) / _data.Step - data.Amount);
      }
    }
  }

  private BaseItem GenerateSpecificColor()
  {
    ResetGenerationData();

    var targetGenerationsData = _generationData.Where(data => data.Amount > 0).ToList();
    var nonTargetGenerationsData = _generationData.Where(data => data.Amount <= 0).ToList();

    CalculateWeightsForTargetCategory(targetGenerationsData);

    // Colors behind schedule are drawn first. Their weights and their sum are both negative, so
    // each chance is positive and the most negative weight gets the largest share. For example,
    // weights -15 and -5 give chances 0.75 and 0.25.
    bool hasCategoryLackOfColors = targetGenerationsData.Any(generationData => generationData.Weight < 0);
    if (hasCategoryLackOfColors)
    {
      var categoryLackOfColorsData = targetGenerationsData.Where(generationData => generationData.Weight < 0).ToList();

      int lackOfColorsSumWeight = GetSumOfWeights(categoryLackOfColorsData);

      foreach (var data in categoryLackOfColorsData)
      {
        data.Chance = ((float)data.Weight) / lackOfColorsSumWeight;
      }
      ItemColor color = GetRandomizedColor(categoryLackOfColorsData);
      return CreateBird(color);
    }
    else
    {
      // When no color is behind, colors exactly on schedule (weight 0) share the draw equally.
      bool hasClosestToTarget = targetGenerationsData.Any(generationData => generationData.Weight == 0);
      if (hasClosestToTarget)
      {
        var categoryOfClosestToTargetColorsData = targetGenerationsData.Where(generationData => generationData.Weight == 0).ToList();
        foreach (var data in categoryOfClosestToTargetColorsData)
        {
          data.Chance = 1f / categoryOfClosestToTargetColorsData.Count;
        }
        ItemColor color = GetRandomizedColor(categoryOfClosestToTargetColorsData);
        return CreateBird(color);
      }
      else//Normal generation
      {
        // Every non-target color gets RemainingMoves / Step (integer division) as its weight. Its
        // chance is that weight over the sum of all weights, or an even split when the sum is 0.
        // Target colors keep the Chance restored by ResetGenerationData, and the draw runs over
        // every entry.
        int nonTargetCategoryWeight = _movesController.RemainingMoves / _data.Step;
        int targetCategoryWeightsSum = GetSumOfWeights(targetGenerationsData);

        nonTargetGenerationsData.ForEach(data => data.Weight = nonTargetCategoryWeight);

        int nonTargetCategoryWeightsSum = GetSumOfWeights(nonTargetGenerationsData);

        foreach (var data in nonTargetGenerationsData)
        {
          int weightsSum = targetCategoryWeightsSum + nonTargetCategoryWeightsSum;
          data.Chance = weightsSum != 0 ? ((float)data.Weight) / weightsSum : 1f / nonTargetGenerationsData.Count;
        }

        ItemColor color = GetRandomizedColor(_generationData);
        return CreateBird(color);
      }
    }
  }

  private int GetSumOfWeights(List<GenerationData> generationsData)
  {
    int result = 0;
    foreach (var generationData in generationsData)
    {
      result += generationData.Weight;
    }
    return result;
  }

  /// <summary>
  /// Restores each Chance from the serialized entry and clears Weight. Amount is not restored, so
  /// it keeps counting down across generations.
  /// </summary>
  private void ResetGenerationData()
  {
    for (int i = 0; i < _generationData.Count; i++)
    {
      var serializedData = _data.Data[i];
      var data = _generationData[i];
      data.Chance = serializedData.Chance;
      data.Weight = 0;
    }
  }

  /// <summary>
  /// Ignores the move schedule, but CreateBird still lowers the drawn color's Amount.
  /// </summary>
  private BaseItem GenerateAnyColor()
  {
    ResetGenerationData();

    return CreateBird(GetRandomizedColor(_generationData));
  }

  private BaseItem CreateBird(ItemColor color)
  {
    // The item at the spawn cell is checked against tasks, then released, and the new bird is
    // registered as the cell's item.
    var cell = _field.GetCell(Coords);

    _taskController.CheckTasksForItem(cell.Item);
    _itemsPool.ReleaseItem(cell.Item);

    BirdData data = new BirdData(color);

    var resultItem = _itemsPool.GetItem(ItemType.Bird, data, Coords, ItemInitializationType.AtRuntime);

    _field.AddAsItem(resultItem, Coords);

    // Amount can go below zero for a color drawn after its target is met. Such an entry then falls
    // into the non-target group.
    var drawnData = _generationData.FirstOrDefault(d => d.Color == color);
    if (drawnData != null)
      drawnData.Amount--;

    return resultItem;
  }

  /// <summary>
  /// Counts only birds whose super type is Simple and that are not under a Box or Wreath blocker.
  /// </summary>
  private int GetOwlsCountOnField()
  {
    int count = 0;

    Cell cell;
    Cell[,] cells = _field.Cells;
    int sizeX = cells.GetLength(0);
    int sizeY = cells.GetLength(1);

    for (int i = 0; i < sizeX; i++)
    {
      for (int j = 0; j < sizeY; j++)
      {
        cell = cells[i, j];
        if (cell.Item != null && cell.Item.ItemType == ItemType.Bird
          && cell.Item.GetSuperableProperty().SuperType == SuperType.Simple
          && !cell.Blockers.ContainsKey(ItemType.Box)
          && !cell.Blockers.ContainsKey(ItemType.Wreath))
        {
          count++;
        }
      }
    }

    return count;
  }

  /// <summary>
  /// Roulette draw: the random value is taken over the total, so chances need not sum to 1. With
  /// chances 0.2, 0.5 and 0.3 and a random value of 0.6, the running total reaches 0.7 &gt; 0.6 at
  /// the second color, which is returned. If no entry is reached, for instance when all chances are
  /// 0, the result is blue.
  /// </summary>
  private ItemColor GetRandomizedColor(List<GenerationData> generationData)
  {
    float maxWeight = 0f;

    foreach (var data in generationData)
    {
      maxWeight += data.Chance;
    }

    float random = UnityEngine.Random.Range(0, maxWeight);

    float current = 0;

    foreach (var data in generationData)
    {
      current += data.Chance;
      if (current > random)
      {
        return data.Color;
      }
    }

    return ItemColor.blue;
  }
}
