/*
 * Holds one field square: a main item, an optional generator, and substrate and blocker layers
 * keyed by item type. Damage goes to the highest-priority blocker when any blocker is present,
 * otherwise to the main item. ItemsPriority decides which blocker that is and which blockers hide
 * the cell.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Enums;

public class Cell
{
	public BaseItem Item;
	public BaseGenerator Generator;

	public Dictionary<ItemType, BaseItem> Substrate = new Dictionary<ItemType, BaseItem>();
	public Dictionary<ItemType, BaseItem> Blockers = new Dictionary<ItemType, BaseItem>();

	private readonly ItemsPriority _itemsPriority;

	public Cell(ItemsPriority itemsPriority)
	{
		_itemsPriority = itemsPriority;
	}

	public void Damage()
	{
		if (IsUnderBlockers())
		{
			ItemType lastBlocker = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
			Blockers[lastBlocker].Damage();
		}
		else
		{
			// Item is not null-checked here, unlike in DamageAsNear, so a blocker-free cell must
			// hold an item before Damage is called.
			Item.Damage();
		}
	}

	public void DamageAsNear()
	{
		if (IsUnderBlockers())
		{
			ItemType lastBlocker = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
			Blockers[lastBlocker].DamageAsNear();
		}
		else if (Item != null)
		{
			Item.DamageAsNear();
		}
	}

	public bool IsCanDamageSubstrate()
	{
		// Substrate can be hit only when no blocker covers the cell and the main item lacks
		// SubstrateBlocker.
		return !IsUnderBlockers() && Item != null && !Item.HasProperty(ItemProperty.SubstrateBlocker);
	}

	public bool IsUnderBlockers()
	{
		return Blockers.Count > 0;
	}

	public bool IsUnderHidingBlocker()
	{
		foreach(KeyValuePair<ItemType, BaseItem> blocker in Blockers)
		{
			if (_itemsPriority.IsHidingBlocker(blocker.Key))
				return true;
		}
		return false;
	}

	public bool IsAnyHole()
	{
		return Item != null && (Item.ItemType == ItemType.Hole || Item.ItemType == ItemType.RoundedHole);
	}
}
