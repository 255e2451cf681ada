using System.Collections.Generic;
using Tree;
using UnityEngine;

namespace TreeData
{
	/// <summary>
	/// Tree17 own tree data.
	/// </summary>
	public class Tree17TreeData : IPlayerPrefsData, ITree17TreeData
	{
		/// <summary>
		/// List of all decor items.
		/// </summary>
		[BundleVersion(37)]
		private List<Tree17TreeItemData> _items = new List<Tree17TreeItemData>();

		/// <inheritdoc/>
		public Tree17TreeData()
		{
		}

		#region ITree17TreeData
		/// <inheritdoc/>
		public List<Tree17TreeItemData> LoadTreeDecorations()
		{
			// Return a copy of items.
			return new List<Tree17TreeItemData>(_items);
		}

		/// <inheritdoc/>
		public void SetTreeDecoration(List<Tree17TreeItemData> items)
		{
			if(items != null)
			{
				if(_items != null)
				{
					// Compares old and new sizes as a ratio of at most 1, e.g. 19 old and 20 new
					// items give 0.95, so the list is cleared and reused; 10 and 20 give 0.5, so a
					// fresh list is made. An empty input with items stored gives infinity, which
					// inverts to 0 and also makes a fresh list.
					float relation = _items.Count / (float)items.Count;
					if(relation > 1f)
					{
						relation = 1f / relation;
					}

					if(relation > 0.9f)
					{
						_items.Clear();
					}
					else
					{
						_items = new List<Tree17TreeItemData>();
					}
				}

				foreach(var item in items)
				{
					// Stores new item objects rather than the caller's, so later moves on the
					// caller's items do not alter saved data.
					_items.Add(new Tree17TreeItemData(item.Kind, item.Coords));
				}
			}
			else
			{
				// A null list clears the tree.
				_items = new List<Tree17TreeItemData>();
			}
		}
		#endregion
	}

	/// <summary>
	/// Single item on a tree data.
	/// </summary>
	public class Tree17TreeItemData : IPlayerPrefsData, ITree17TreeItemData
	{
		/// <summary>
		/// Item kind.
		/// </summary>
		[BundleVersion(37)]
		TreeDecorKind _kind;

		/// <summary>
		/// Item coords: X.
		/// </summary>
		[BundleVersion(37)]
		public float _x;

		/// <summary>
		/// Item coords: Y.
		/// </summary>
		[BundleVersion(37)]
		public float _y;

		/// <inheritdoc/>
		public Tree17TreeItemData()
		{
		}

		/// <inheritdoc/>
		public Tree17TreeItemData(TreeDecorKind kind, Vector2 coords)
		{
			Kind = kind;
			Coords = coords;
		}

		#region ITree17TreeItemData
		/// <inheritdoc/>
		public TreeDecorType Type { get { return _kind.TypeOf(); } }

		/// <inheritdoc/>
		public TreeDecorKind Kind
		{
			get
			{
				return _kind;
			}
			private set
			{
				_kind = value;
			}
		}

		/// <inheritdoc/>
		public Vector2 Coords
		{
			get
			{
				return new Vector2(_x, _y);
			}
			private set
			{
				_x = value.x;
				_y = value.y;
			}
		}

		/// <inheritdoc/>
		public void Move(Vector2 coords)
		{
			Coords = coords;
		}
		#endregion
	}
}
