/*
 * Stores the square grid of Cells, FIELD_SIZE on each side, plus lists of drop generators,
 * generator bases and spinner groups, and offers queries and edits over them. Initialize must run
 * before any other member, since Cells stays null until it fills every slot with a new Cell
 * sharing one ItemsPriority. The add, remove, move and damage calls refresh visibility in the cell
 * they touch, so items under a hiding blocker are hidden while that blocker stays shown. The typed
 * queries scan the whole grid and cast each hit with as, so a wrong T yields null entries rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Enums;
using UnityEngine;
using Zenject;

public class FieldRepository : IInitializable
{
	private readonly ItemsPriority _priorities;

	/// <summary>
	/// Indexed [i, j], where j grows downward: IsOnTop treats smaller j as above.
	/// </summary>
	public Cell[,] Cells { get; private set; }

	public List<BaseDropGenerator> DropGenerators = new List<BaseDropGenerator>();
	public List<BaseGeneratorBase> GeneratorBases = new List<BaseGeneratorBase>();
	public List<SpinnerGroup> Spinners = new List<SpinnerGroup>();

	public FieldRepository(ItemsPriority priorities)
	{
		_priorities = priorities;
	}

	public void Initialize()
	{
		Cells = new Cell[Constants.FIELD_SIZE, Constants.FIELD_SIZE];
		for (int i = 0; i < Constants.FIELD_SIZE; i++)
			for (int j = 0; j < Constants.FIELD_SIZE; j++)
				Cells[i, j] = new Cell(_priorities);
	}

	public T GetGeneratorBase<T> (GeneratorType generatorType) where T : BaseGeneratorBase
	{
		// Returns the first base with a matching type, or null if none matches or the match is not
		// a T.
		return GeneratorBases.FirstOrDefault(generatorBase => generatorBase.GeneratorType == generatorType) as T;
	}

	public List<T> GetAllGenerators<T>(GeneratorType generatorType) where T : BaseGenerator
	{
		List<T> allGenerators = new List<T>();
		Cell[,] cells = Cells;
		for (int i = 0; i < cells.GetLength(0); i++)
		for (int j = 0; j < cells.GetLength(1); j++)
		{
			var cell = cells[i, j];
			if (cell.Generator != null && cell.Generator.Type == generatorType)
				allGenerators.Add(cell.Generator as T);
		}
		return allGenerators;
	}

	public List<T> GetAllBlockers<T>(ItemType itemType) where T : BaseItem
	{
		List<T> allBlockers = new List<T>();
		Cell[,] cells = Cells;
		for (int i = 0; i < cells.GetLength(0); i++)
		for (int j = 0; j < cells.GetLength(1); j++)
		{
			var cell = cells[i, j];
			if (cell.Blockers.ContainsKey(itemType))
				allBlockers.Add(cell.Blockers[itemType] as T);
		}
		return allBlockers;
	}

	public List<T> GetAllMainItems<T>(ItemType itemType) where T : BaseItem
	{
		List<T> allItems = new List<T>();
		Cell[,] cells = Cells;
		for (int i = 0; i < cells.GetLength(0); i++)
		for (int j = 0; j < cells.GetLength(1); j++)
		{
			var cell = cells[i, j];
			if(cell.Item == null)
				continue;
			if (cell.Item.ItemType != itemType)
				continue;

			// Items without the superable property are always included; a superable Tile is
			// included unless it is SuperLong, and any other superable type only when Simple.
			ISuperable superableProperty = cell.Item.GetSuperableProperty();

			if (superableProperty == null)
			{
				allItems.Add(cell.Item as T);
			}
			else
			{
				if (itemType == ItemType.Tile)
				{
					if (superableProperty.SuperType != SuperType.SuperLong)
					{
						allItems.Add(cell.Item as T);
					}
				}
				else
				{
					if (superableProperty.SuperType == SuperType.Simple)
					{
						allItems.Add(cell.Item as T);
					}
				}
			}
		}
		return allItems;
	}

	public List<T> GetAllSubstrates<T>(ItemType itemType) where T : BaseItem
	{
		List<T> allItems = new List<T>();
		Cell cell = null;
		for (int i = 0; i < Constants.FIELD_SIZE; i++)
		{
			for (int j = 0; j < Constants.FIELD_SIZE; j++)
			{
				cell = Cells[i, j];
				// Each substrate layer of every cell is compared by its item's own type.
				foreach (BaseItem item in cell.Substrate.Values)
				{
					if (item.ItemType == itemType)
						allItems.Add(item as T);
				}
			}
		}
		return allItems;
	}

	public List<T> GetAllItems<T>(ItemType itemType, ItemCategory category) where T :BaseItem
	{
		// Any category other than these three falls through to an empty list rather than throwing.
		switch (category)
		{
			case ItemCategory.Main:
				return GetAllMainItems<T>(itemType);
			case ItemCategory.Substrate:
				return GetAllSubstrates<T>(itemType);
            case ItemCategory.Blocker:
                return GetAllBlockers<T>(itemType);
		}
		
		return new List<T>();
	}

	public bool IsOnTop(BaseItem item)
	{
		bool isOnTop = true;

		// Walks every cell above the item in its column; the item counts as on top only if all of
		// them are holes, so an item in row 0 always is.
		for (int j = item.Coords.J - 1; j >= 0; j--)
		{
			var cell = GetCell(item.Coords.I, j);

			if(!cell.IsAnyHole())
				isOnTop = false;
		}

		return isOnTop;
	}

	public void RemoveItem(BaseItem item)
	{
		// The main item is matched by reference, but substrates and blockers only by their type
		// key, so whatever layer item of that type sits at these coordinates is removed.
		Cell cell = Cells[item.Coords.I, item.Coords.J];
		if (cell.Item == item)
			cell.Item = null;
		else if (cell.Substrate.ContainsKey(item.ItemType))
			cell.Substrate.Remove(item.ItemType);
		else if (cell.Blockers.ContainsKey(item.ItemType))
			cell.Blockers.Remove(item.ItemType);

		UpdateItemsVisibility(Cells[item.Coords.I, item.Coords.J], false);
	}

	public void Damage(ItemCoords coords)
	{
		Cells[coords.I, coords.J].Damage();
		UpdateItemsVisibility(Cells[coords.I, coords.J], false);
	}

	public void DamageAsNear(ItemCoords coords)
	{
		Cells[coords.I, coords.J].DamageAsNear();
		UpdateItemsVisibility(Cells[coords.I, coords.J], false);
	}

	public void DamageBackItem(BaseItem item)
	{
		item.Damage();
	}

	public bool IsCorrectCoords(int i, int j)
	{
		return IsCorrectCoord(i) && IsCorrectCoord(j);
	}

	public bool IsCorrectCoord(int coord)
	{
		return coord >= 0 && coord < Constants.FIELD_SIZE;
	}

	public void AddAsItem(BaseItem item, ItemCoords coords)
	{
		Cells[coords.I, coords.J].Item = item;
		UpdateItemsVisibility(Cells[coords.I, coords.J], true);
	}

	public void AddAsSubstrate(BaseItem item, ItemCoords coords)
	{
		// Indexer assignment replaces any substrate of the same type already in the cell.
		Cells[coords.I, coords.J].Substrate[item.ItemType] = item;
		UpdateItemsVisibility(Cells[coords.I, coords.J], true);
	}

	public void AddAsBlocker(BaseItem item, ItemCoords coords)
	{
		// Dictionary.Add throws if the cell already has a blocker of this type, so each cell holds
		// at most one blocker per type.
		Cells[coords.I, coords.J].Blockers.Add(item.ItemType, item);
		UpdateItemsVisibility(Cells[coords.I, coords.J], true);
	}

	public void MoveBlocker(BaseItem item, ItemCoords to)
	{
		// The source cell is found through item.Coords, which this method does not change; both
		// cells are refreshed after the transfer.
		GetCell(item.Coords).Blockers.Remove(item.ItemType);
		GetCell(to).Blockers.Add(item.ItemType, item);

		UpdateItemsVisibility(GetCell(item.Coords), false);
		UpdateItemsVisibility(Cells[to.I, to.J], false);
	}

	public Cell GetCell(int i, int j)
	{
		// No bounds check; coordinates should first pass IsCorrectCoords.
		return Cells[i,j];
	}

	public Cell GetCell(ItemCoords coords)
	{
		return GetCell(coords.I, coords.J);
	}

	private void UpdateItemsVisibility(Cell cell, bool add)
	{
		// With no hiding blocker every layer is shown; otherwise the main item, substrates and all
		// blockers are hidden, and then the first hiding blocker is shown again.
		bool isUnderHidingBlocker = cell.IsUnderHidingBlocker();

		if (cell.Item != null)
			cell.Item.Show(!isUnderHidingBlocker, true);

		foreach (BaseItem item in cell.Substrate.Values)
			item.Show(!isUnderHidingBlocker, true);

		if (!isUnderHidingBlocker)
		{
			foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
				blocker.Value.Show(true, true);
		}
		else
		{
			foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
				blocker.Value.Show(false, true);

			{
				// A match always exists here because IsUnderHidingBlocker tested the same
				// predicate; the second argument passes the blocker's IsAppeared through.
				var item = cell.Blockers.FirstOrDefault(c => _priorities.IsHidingBlocker(c.Key)).Value;
				item.Show(true, item.IsAppeared);
			}
		}
	}
}
