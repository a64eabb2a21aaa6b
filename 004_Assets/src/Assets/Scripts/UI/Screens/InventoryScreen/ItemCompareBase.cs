/*
 * Defines single-key comparers for InventoryItem elements and a default comparer that chains them.
 * The descending variants multiply the ascending CompareTo result by -1. ItemCompareDefault tries
 * category, quality, level, acquisition date and id in turn and returns the first non-zero result,
 * so later keys only break ties left by earlier ones.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.Utils.Extensions;
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	public abstract class ItemCompareBase : IComparer<InventoryItem>
	{
		public virtual int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			return 0;
		}
	}
	public sealed class ItemCompareQualityDescending : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			return -1 * _lhs.Element.quality.CompareTo(_rhs.Element.quality);
		}
	}
	public sealed class ItemCompareStackSizeDescending : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			return -1 * _lhs.Element.stackSize.CompareTo(_rhs.Element.stackSize);
		}
	}
	public sealed class ItemCompareCategory : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			return _lhs.Element.category.CompareTo(_rhs.Element.category);
		}
	}
	public sealed class ItemCompareAquireDateDescending : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			return -1 * _lhs.Element.createdAt.CompareTo(_rhs.Element.createdAt);
		}
	}
	public sealed class ItemSortId : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			// Ordinal, case-insensitive comparison, so ids that differ only in letter case tie.
			return string.Compare(_lhs.Element.id, _rhs.Element.id, StringComparison.OrdinalIgnoreCase);
		}
	}
	public sealed class ItemCompareLevelDescending : ItemCompareBase
	{
		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			// Level is read from itemData, which only item elements use here, so any pair that
			// isn't two items counts as a tie and falls through to the next key.
			if (_lhs.Element.IsItem() && _rhs.Element.IsItem())
			{
				return -1 * _lhs.Element.itemData.level.CompareTo(_rhs.Element.itemData.level);
			}
			return 0;
		}
	}
	public sealed class ItemCompareDefault : ItemCompareBase
	{
		private static readonly ItemCompareBase[] s_sortOrder = new ItemCompareBase[5]
		{
			new ItemCompareCategory(),
			new ItemCompareQualityDescending(),
			new ItemCompareLevelDescending(),
			new ItemCompareAquireDateDescending(),
			new ItemSortId()
		};

		public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
		{
			foreach (ItemCompareBase itemCompareBase in s_sortOrder)
			{
				int result = itemCompareBase.Compare(_lhs, _rhs);
				if (result != 0)
				{
					return result;
				}
			}
			return 0;
		}
	}
}
