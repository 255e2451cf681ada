/*
 * Keeps decor items by kind in a dictionary. Only gained items are exposed and saved through
 * Items. Assigning Items rebuilds the dictionary after ResetItems.
 */
using System.Collections.Generic;
using System.Linq;
using Tree;
using UnityEngine;
using UnityEngine.Internal;

namespace TreeData
{
	public partial class Tree17StoreData : IPlayerPrefsData, ITree17StoreData, ITree17StoreItemData
	{
		public Tree17StoreData()
		{
			ResetItems();
		}

		private Dictionary<TreeDecorKind, Tree17StoreItemData> _items = new Dictionary<TreeDecorKind, Tree17StoreItemData>();

		[BundleVersion(37)] 
		public List<Tree17StoreItemData> Items
		{
			get
			{
				var values = _items.Values.ToList();
				// Returns a new list holding only gained items; removing from it leaves _items
				// untouched.
				values.RemoveAll(i => !i.IsGained);
				return values;
			}
			private set
			{
				ResetItems();
				foreach (var item in value)
				{
					_items[item.Kind] = new Tree17StoreItemData(item.Kind, item);
				}
			}
		}
		
		public void AddDecor(TreeDecorKind kind, Tree17StoreItemAddReason reason, int count = 1)
		{
			// The kind must already be a key, or the dictionary indexer throws.
			_items[kind].AddDecor(kind, reason, count);
		}

		public List<Tree17StoreItemData> GetAllStoredItems()
		{
			return Items;
		}
	}
}
