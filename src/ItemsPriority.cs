/*
 * Tables for deciding which item type dominates: a priority for each ItemType, and a list of types
 * that hide what lies under them. GetItemTypeWithMaxPriority scans the priority list in its listed
 * order, and GetItemWithMaxPriority uses it to pick an item from a type-to-item dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ItemsPriority
{
    [NonSerialized]
    public List<PriorityData> Priorities = new List<PriorityData>()
    {
        new PriorityData(ItemType.Hole, 0),
        new PriorityData(ItemType.Tile, 1),
        new PriorityData(ItemType.Box, 5),
        new PriorityData(ItemType.Yeti, 3),
        new PriorityData(ItemType.Ice, 0),
        new PriorityData(ItemType.Bird, 2),
        new PriorityData(ItemType.DownItem, 1),
        new PriorityData(ItemType.Wreath, 5),
        new PriorityData(ItemType.Elf, 1),
        new PriorityData(ItemType.YetiLair, 3),
        new PriorityData(ItemType.Lock, 4),
        new PriorityData(ItemType.Diamond, 1),
        new PriorityData(ItemType.Petard, 1),
        new PriorityData(ItemType.Spirit, 2),
        new PriorityData(ItemType.Cookie, 1),
        new PriorityData(ItemType.Snow, 5),
        new PriorityData(ItemType.Sweet, 1),
        new PriorityData(ItemType.ElfGirl,1),
        new PriorityData(ItemType.RoundedHole, 0),
        new PriorityData(ItemType.Garland, 1),
        new PriorityData(ItemType.Blizzard, 5),
        new PriorityData(ItemType.StoneEater, 5),
        new PriorityData(ItemType.Treasure, 0),
        new PriorityData(ItemType.Wall, 5),
        new PriorityData(ItemType.Skull, 4),
        new PriorityData(ItemType.SpinnerCell, 0),
        
    };

    [NonSerialized]
    public List<ItemType> HidingBlockers = new List<ItemType>()
    {
        ItemType.Box,
        ItemType.Wreath,
        ItemType.Snow,
        ItemType.Blizzard,
        ItemType.StoneEater,
        ItemType.Wall,
        ItemType.Skull
    };

    public bool IsHidingBlocker(ItemType itemType)
    {
        return HidingBlockers.Contains(itemType);
    }

    public int GetPriority(ItemType itemType)
    {
        // For a type missing from Priorities, FirstOrDefault returns null, and reading Priority on
        // it then throws NullReferenceException.
        return Priorities.FirstOrDefault(c => c.ItemType == itemType).Priority;
    }

    public ItemType GetItemTypeWithMaxPriority(List<ItemType> items)
    {
        var maxPriority = int.MinValue;
        var maxPriorityItemType = ItemType.Empty;
        foreach (var priority in Priorities)
        {
            if(!items.Contains(priority.ItemType))
                continue;
            
            // The strict comparison keeps the earliest listed type on a tie. For example, Box and
            // Snow both have priority 5, and Box wins because it is listed first.
            if (priority.Priority > maxPriority)
            {
                maxPriority = priority.Priority;
                maxPriorityItemType = priority.ItemType;
            }
        }
        // Returns ItemType.Empty when none of the input types is listed, for example for an empty
        // list.
        return maxPriorityItemType;
    }
    
    public BaseItem GetItemWithMaxPriority(Dictionary<ItemType, BaseItem> items)
    {
        var maxPriorityItemType = GetItemTypeWithMaxPriority(items.Select(c => c.Key).ToList());
        // If none of the keys is listed, this looks up ItemType.Empty, so the dictionary must
        // contain that key or the indexer throws.
        return items[maxPriorityItemType];
    }

    /// <summary>
    /// Pairs an item type with its priority; the higher number wins in GetItemTypeWithMaxPriority.
    /// </summary>
    [Serializable]
    public class PriorityData
    {
        public ItemType ItemType;
        public int Priority;

        public PriorityData(ItemType itemType, int priority)
        {
            ItemType = itemType;
            Priority = priority;
        }
    }
}
