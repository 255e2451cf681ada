using System;
using Tree;

namespace TreeData
{
	public partial class Tree17StoreData
	{
		/// <summary>
		/// Gives every decor kind, but not the *_count sentinels, a fresh entry.
		/// </summary>
		private void ResetItems()
		{
			_items.Clear();
			foreach (TreeDecorKind kind in Enum.GetValues(typeof(TreeDecorKind)))
			{
				if (!kind.ToString().EndsWith("_count"))
				{
					_items[kind] = new Tree17StoreItemData(kind);
				}
			}
		}
	}
}
