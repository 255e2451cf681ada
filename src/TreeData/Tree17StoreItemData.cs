using System;
using Tree;
using UnityEngine;

namespace TreeData
{
	/// <summary>
	/// Single item store data.
	/// </summary>
	public class Tree17StoreItemData : IPlayerPrefsData, ITree17StoreItemData
	{
		/// <summary>
		/// It is stored just for debug/development optimization reasons.
		/// </summary>
		/// <remarks>
		/// See <see cref="Type"/>.
		/// </remarks>
		TreeDecorType _type;

		/// <summary>
		/// Stored decor item type.
		/// </summary>
		[BundleVersion(37)]
		TreeDecorKind _kind;

		/// <summary>
		/// Is the item gained first time.
		/// </summary>
		[BundleVersion(37)]
		bool _isGained;

		/// <summary>
		/// Available gifts count.
		/// </summary>
		[BundleVersion(37)]
		int _count;

		/// <inheritdoc/>
		public Tree17StoreItemData()
		{
		}

		/// <inheritdoc/>
		public Tree17StoreItemData(TreeDecorKind kind)
		{
			Kind = kind;
			Type = kind.TypeOf();
			_isGained = false;
			_count = 0;
		}

		/// <inheritdoc/>
		public Tree17StoreItemData(TreeDecorKind kind, Tree17StoreItemData data)
			: this(kind)
		{
			_isGained = data._isGained;
			_count = data._count;
		}

		#region ITree17StoreItemData
		/// <inheritdoc/>
		public TreeDecorType Type
		{
			get
			{
				return _type;
			}
			private set
			{
				_type = value;
			}
		}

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
		public bool IsGained
		{
			get
			{
				return _isGained;
			}
		}

		/// <inheritdoc/>
		public int Count
		{
			get
			{
				return _count;
			}
		}

		/// <inheritdoc/>
		public void AddDecor(TreeDecorKind kind, Tree17StoreItemAddReason reason, int count = 1)
		{
			// Positive counts always add; a negative count only subtracts for a store calculation,
			// so other reasons can never lower the stock.
			if(count > 0 || (count < 0 && reason == Tree17StoreItemAddReason.StoreCalculation))
			{
				_count += count;
			}

			// The count has already been applied before the kind check, so a mismatched kind still
			// changes this item's count even though the method logs and returns.
			if(kind != Kind)
			{
				Debug.LogException(new Exception(GetType() + ".AddDecor(): Wrong " + typeof(TreeDecorKind) + ": expecting \""
					+ Kind + ", got \"" + kind + "\" (with reason \"" + reason + "\" and count = " + count + ")"));
				return;
			}

			string countStr = count + " of " + kind;
			switch(reason)
			{
				// Only real acquisitions mark the item as gained; store calculations never set the
				// flag.
				case Tree17StoreItemAddReason.QuestReward:
				case Tree17StoreItemAddReason.ShopBuyCoins:
				case Tree17StoreItemAddReason.ShopBuyMoney:
					_isGained = true;
					break;

				// By this point the count already includes this change, so a negative value means
				// more were taken than were held.
				case Tree17StoreItemAddReason.StoreCalculation:
					if(_count < 0)
					{
						Debug.LogException(new Exception("Store check failed: " + kind + " is " + (_count + count)));
					}
					break;

				case Tree17StoreItemAddReason.unknown:
					Debug.LogException(new Exception("Unknown reason for " + countStr));
					break;

				default:
					Debug.LogException(new Exception("Not implemented reason for " + countStr));
					break;
			}
		}
		#endregion

		#region Operators
		/// <summary>
		/// Adds a decor.
		/// </summary>
		/// <param name="data">Item to get a decor into it.</param>
		/// <param name="reason">The reason.</param>
		/// <returns>Processed data, which would be written to PlayerPrefs later.</returns>
		public static Tree17StoreItemData operator+(Tree17StoreItemData data, Tree17StoreItemAddReason reason)
		{
			// Adds exactly one of this item's own kind, so the kind check in AddDecor cannot fail
			// here.
			data.AddDecor(data.Kind, reason);
			return data;
		}

		/// <summary>
		/// Remove a decor.
		/// </summary>
		/// <param name="data">Item to get a decor into it.</param>
		/// <returns>Processed data, which would be written to PlayerPrefs later.</returns>
		public static Tree17StoreItemData operator--(Tree17StoreItemData data)
		{
			// Removes one through the store calculation reason, the only path that accepts a
			// negative count.
			data.AddDecor(data.Kind, Tree17StoreItemAddReason.StoreCalculation, -1);
			return data;
		}
		#endregion
	}
}
