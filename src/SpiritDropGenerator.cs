/*
 * Drop generator that produces spirit items at column inputs, limited by a cooldown, a cap on
 * spirits in the field, and a finite or infinite quantity. Each success uses up one from the
 * quantity and restarts the cooldown at Period.
 */
using UnityEngine;

public class SpiritDropGenerator : BaseDropGenerator
{
	private SpiritDropGenerationData _data;
	private int _itemsLeft;

	public SpiritDropGenerator(IItemsGenerator itemsGenerator, FieldRepository fieldRepository, IItemsFactory itemsFactory) : base(itemsGenerator, fieldRepository, itemsFactory) { }
	
	public override void Initialize(BaseLevelDropData data)
	{
		base.Initialize(data);

		_data = data as SpiritDropGenerationData;
		_itemsLeft = _data.Quantity;
	}
	
	public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
	{
		if (!CanGenerate(coords.I))
		{
			return null;
		}
		
		_itemsLeft--;
		_itemsCountForNextGeneration = _data.Period;

		var itemData = new SpiritData(_data.GetRandomizedColor(), _data.SpiritMoves);
		return _itemsFactory.GetItemAndSetPosition(ItemType.Spirit, itemData, coords, position);
	}

	private bool CanGenerate(int column)
	{
		var can = true;
		
		// Any one of these blocks generation: cooldown above zero, spirits already at MaxOnField,
		// quantity used up when not infinite, or the column disabled in TargetInputs.
		if (_itemsCountForNextGeneration > 0
		    || GetSpiritsCount() >= _data.MaxOnField
		    || (!_data.IsInfinity && _itemsLeft <= 0)
		    || !_data.TargetInputs[column])
		{
			can = false;
		}

		return can;
	}

	/// <summary>
	/// Counts every spirit on the field, whatever blockers cover it.
	/// </summary>
	private int GetSpiritsCount()
	{
		var count = 0;

		Cell cell;
		var cells = _fieldRepository.Cells;
		var columnsCount = cells.GetLength(0);
		var rowCount = cells.GetLength(1);
		for (var i = 0; i < columnsCount; i++)
		{
			for (var j = 0; j < rowCount; j++)
			{
				cell = cells[i, j];
				if (cell.Item != null)
				{
					if (cell.Item.ItemType == ItemType.Spirit)
					{
						count++;
					}
				}
			}
		}

		return count;
	}
}
