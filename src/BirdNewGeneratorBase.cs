/*
 * Spawns birds on the field and decides each bird's color. Generate checks the move counter, the
 * bird task and how many birds are on the field, then picks distinct random BirdNewGenerator spawn
 * points to fill the free capacity. When a bird target accepts any color, colors come straight
 * from the configured chances. Otherwise they come from per-color weights that favor colors
 * falling behind their owed amounts. The entries in _generationData are shared state: Chance and
 * Weight are reset before each color pass, while Amount counts down as birds spawn and is not
 * restored.
 */
using System.Collections.Generic;
using System.Linq;
using TouchScript;
using UnityEngine;

public class BirdNewGeneratorBase : BaseGeneratorBase
{
	/// <summary>
	/// In-memory copy of one color entry with a scratch Weight, rewritten on every color draw.
	/// </summary>
	public class GenerationData : BirdNewGeneratorBaseData.GenerationData
	{
		public int Weight;

		public GenerationData(BirdNewGeneratorBaseData.GenerationData serializedData) : base(serializedData.Color,
			serializedData.Amount, serializedData.Moves, serializedData.Chance)
		{
		}
	}

	private readonly FieldRepository _field;
	private readonly IMovesController _movesController;
	private readonly ITaskController _taskController;
	private readonly IItemsFactory _itemsPool;
	private BirdNewGeneratorBaseData _data;
	/// <summary>
	/// Starts at int.MinValue so the step check passes on the first eligible move; adding a
	/// positive Step does not overflow.
	/// </summary>
	private int _lastGenerationMove = int.MinValue;

	private List<GenerationData> _generationData = new List<GenerationData>();

	public BirdNewGeneratorBase(FieldRepository field, IMovesController movesController, ITaskController taskController,
		IItemsFactory itemsPool)
	{
		_field = field;
		_movesController = movesController;
		_taskController = taskController;
		_itemsPool = itemsPool;
	}
	
	public override GeneratorType GeneratorType => GeneratorType.BirdNew;

	public override void Initialize(BaseGeneratorBaseData data)
	{
		_data = data as BirdNewGeneratorBaseData;

		foreach (var storedData in _data.Data)
		{
			_generationData.Add(new GenerationData(storedData));
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override bool Generate()
	{
		if (_movesController.UsedMoves < _data.StartStep)
		{
			return false;
		}

		// Keeps at least Step moves between successful generations; with the last one at move 6
		// and Step 3, the next can come at move 9.
		if (_movesController.UsedMoves < _lastGenerationMove + _data.Step)
		{
			return false;
		}

		var owlsNeed = _taskController.IsInTask(TaskType.Bird, _data.StopGenerateIfTaskComplete);
		if (!owlsNeed)
		{
			return false;
		}

		var birdsCount = GetOwlsCountOnField();
		if (birdsCount >= _data.MaxOnField)
		{
			return false;
		}

		var needToGenerate = _data.MaxOnField - birdsCount;
		var generators = _field.GetAllGenerators<BirdNewGenerator>(GeneratorType.BirdNew);
		var suitableGenerators = generators
			.Where(generator => generator.CanGenerate())
			.ToList();

		if (suitableGenerators.Count == 0)
		{
			return false;
		}

		var generationFields = new List<BirdNewGenerator>();
		// Draws without replacement so no spawn point is used twice, and stops early when
		// generators run out.
		for (; needToGenerate > 0 && suitableGenerators.Count > 0; needToGenerate--)
		{
			var randomGenerator = suitableGenerators[Random.Range(0, suitableGenerators.Count)];
			suitableGenerators.Remove(randomGenerator);
			generationFields.Add(randomGenerator);
		}

		var targets = _taskController.GetCurrentTargetsOfType<ColoredLevelTarget>(TaskType.Bird);
		// One any-color bird target is enough to skip the weight logic for every new bird.
		var isAnyColor = targets.Any(target => target.Color == ItemColor.any);

		if (isAnyColor)
		{
			GenerateAnyColor(generationFields);
		}
		else
		{
			foreach (var generator in generationFields)
			{
				GenerateSpecificColor(generator);
			}
		}

		_lastGenerationMove = _movesController.UsedMoves;
		return true;
	}

	/// <summary>
	/// Weight is the number of generation opportunities left minus the birds still owed,
	/// floor((Moves - UsedMoves) / Step - Amount). For example, Moves 20, UsedMoves 8, Step 3 and
	/// Amount 5 give floor(4 - 5) = -1, so the color is behind. Once its move limit has passed, the
	/// weight is pinned at -15.
	/// </summary>
	private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
	{
		foreach (var generationData in targetGenerationsData)
		{
			if (_movesController.UsedMoves >= generationData.Moves)
			{
				generationData.Weight = -15;
			}
			else
			{
				generationData.Weight =
					Mathf.FloorToInt((generationData.Moves - _movesController.UsedMoves) / (float) _data.Step -
					                 generationData.Amount);
			}
		}
	}

	private void GenerateSpecificColor(BirdNewGenerator generator)
	{
		ResetGenerationData();
		// Target colors still owe birds (Amount above zero); non-target colors only get weights in
		// the last branch.
		var targetGenerationsData = _generationData.Where(data => data.Amount > 0).ToList();
		var nonTargetGenerationsData = _generationData.Where(data => data.Amount <= 0).ToList();
		CalculateWeightsForTargetCategory(targetGenerationsData);

		// Colors that are behind take priority, with Chance = Weight / negative sum, so the ratio
		// is positive. Weights -15 and -1 give chances 0.9375 and 0.0625.
		var hasNegativeWeights = targetGenerationsData.Any(generationData => generationData.Weight < 0);
		if (hasNegativeWeights)
		{
			var negativeWeightsData = targetGenerationsData.Where(generationData => generationData.Weight < 0).ToList();
			var negativeWeightsSum = GetSumOfWeights(negativeWeightsData);
			foreach (var generationData in negativeWeightsData)
			{
				generationData.Chance = (float) generationData.Weight / negativeWeightsSum;
			}

			CreateOwl(generator, GetRandomizedColor(negativeWeightsData));
		}
		else
		{
			var hasZeroWeights = targetGenerationsData.Any(generationData => generationData.Weight == 0);
			if (hasZeroWeights)
			{
				var zeroWeightsData = targetGenerationsData.Where(generationData => generationData.Weight == 0).ToList();
				foreach (var generationData in zeroWeightsData)
				{
					generationData.Chance = 1f / zeroWeightsData.Count;
				}

				CreateOwl(generator, GetRandomizedColor(zeroWeightsData));
			}
			else
			{
				// Every target weight is positive here. Non-target colors share RemainingMoves /
				// Step (integer division) as weight, and their chance is that weight over the
				// combined sum. Target colors keep their reset chances, and the draw covers every
				// entry.
				var nonTargetCategoryWeight = _movesController.RemainingMoves / _data.Step;
				var targetGenerationWeightsSum = GetSumOfWeights(targetGenerationsData);
				nonTargetGenerationsData.ForEach(data => data.Weight = nonTargetCategoryWeight);
				var nonTargetGenerationWeightsSum = GetSumOfWeights(nonTargetGenerationsData);
				// Guards the division when both sums are zero, e.g. fewer remaining moves than
				// Step.
				if (targetGenerationWeightsSum + nonTargetGenerationWeightsSum > 0)
				{
					foreach (var generationData in nonTargetGenerationsData)
					{
						generationData.Chance = (float) generationData.Weight /
						                        (targetGenerationWeightsSum + nonTargetGenerationWeightsSum);
					}
				}

				CreateOwl(generator, GetRandomizedColor(_generationData));
			}
		}
	}

	private int GetSumOfWeights(List<GenerationData> generationsData)
	{
		var weightsSum = 0;
		foreach (var generationData in generationsData)
		{
			weightsSum += generationData.Weight;
		}

		return weightsSum;
	}

	/// <summary>
	/// Relies on _generationData being index-aligned with _data.Data; Amount is left untouched so
	/// owed counts persist.
	/// </summary>
	private void ResetGenerationData()
	{
		for (var i = 0; i < _generationData.Count; i++)
		{
			var serializedData = _data.Data[i];
			var inMemoryData = _generationData[i];
			inMemoryData.Chance = serializedData.Chance;
			inMemoryData.Weight = 0;
		}
	}

	private void GenerateAnyColor(List<BirdNewGenerator> generators)
	{
		ResetGenerationData();
		foreach (var generator in generators)
		{
			CreateOwl(generator, GetRandomizedColor(_generationData));
		}
	}

	private void CreateOwl(BirdNewGenerator generator, ItemColor color)
	{
		var cell = _field.GetCell(generator.Coords);
		_taskController.CheckTasksForItem(cell.Item);
		_itemsPool.ReleaseItem(cell.Item);

		var birdData = new BirdData(color);
		var item = _itemsPool.GetItem(ItemType.Bird, birdData, generator.Coords, ItemInitializationType.AtRuntime);
		_field.AddAsItem(item, generator.Coords);

		// The drawn color may have no entry, which is possible with the blue fallback.
		var drawnData = _generationData.FirstOrDefault(d => d.Color == color);
		if (drawnData != null)
		{
			drawnData.Amount--;
		}
	}

	/// <summary>
	/// Counts only simple birds not covered by a Box or Wreath blocker; Generate compares this
	/// against MaxOnField.
	/// </summary>
	private int GetOwlsCountOnField()
	{
		var count = 0;

		Cell cell;
		var cells = _field.Cells;
		var columnsCount = cells.GetLength(0);
		var rowCount = cells.GetLength(1);
		for (var i = 0; i < columnsCount; i++)
		{
			for (var j = 0; j < rowCount; j++)
			{
				cell = cells[i, j];
				if (cell.Item != null && cell.Item.ItemType == ItemType.Bird &&
				    cell.Item.GetSuperableProperty().SuperType == SuperType.Simple &&
				    !cell.Blockers.ContainsKey(ItemType.Box) && !cell.Blockers.ContainsKey(ItemType.Wreath))
				{
					count++;
				}
			}
		}

		return count;
	}
	
	/// <summary>
	/// Roulette draw: a random point in [0, sum] selects the first entry whose running total
	/// exceeds it. For chances 0.2, 0.5, 0.3 and a roll of 0.6, the totals go 0.2 then 0.7, so the
	/// second color wins.
	/// </summary>
	private ItemColor GetRandomizedColor(List<GenerationData> generationData)
	{
		var generationSum = 0f;
		foreach (var data in generationData)
		{
			generationSum += data.Chance;
		}

		var random = Random.Range(0f, generationSum);
		var accumulator = 0f;
		foreach (var data in generationData)
		{
			accumulator += data.Chance;
			if (accumulator > random)
			{
				return data.Color;
			}
		}

		// Reached for an empty list, all-zero chances, or a roll equal to the sum, since float
		// Random.Range includes its maximum.
		return ItemColor.blue;
	}
}
