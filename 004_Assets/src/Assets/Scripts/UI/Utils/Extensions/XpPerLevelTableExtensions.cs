using AcierProtocol;
using UnityEngine;

#region Assets.Scripts.UI.Utils.Extensions

namespace Assets.Scripts.UI.Utils.Extensions
{
	/// <summary>
	/// Extensions for <see cref="XpPerLevelTable"/>.
	/// </summary>
	public static class XpPerLevelTableExtensions
	{
		/// <summary>
		/// Gets the level entry that the given xp falls into. The last entry is used once the xp reaches it.
		/// </summary>
		public static XpPerLevelTable.Entry GetXpLevelEntryFromXp(this XpPerLevelTable _xpTable, long _xp)
		{
			// Entries are expected in ascending xp order. Any xp that matches no range falls
			// through to the last entry, including xp below the first threshold. An empty table
			// gives null. For example, with thresholds 0, 100 and 250, xp 120 gives the second
			// entry.
			XpPerLevelTable.Entry entry = null;
			for (int i = 0; i < _xpTable.entries.Length; ++i)
			{
				bool isLastEntry = i == _xpTable.entries.Length - 1;
				if (isLastEntry || (_xp >= _xpTable.entries[i].xp && _xp < _xpTable.entries[i + 1].xp))
				{
					entry = _xpTable.entries[i];
					break;
				}
			}
			return entry;
		}

		/// <summary>
		/// Gets the highest level in the table.
		/// </summary>
		public static int GetMaxLevel(this XpPerLevelTable _xpTable)
		{
			// There is one level per entry, counted from 1, so the entry count is the top level.
			return _xpTable.entries.Length;
		}

		/// <summary>
		/// True if the given level is the highest level in the table.
		/// </summary>
		public static bool IsMaxLevel(this XpPerLevelTable _xpTable, int _level)
		{
			return _level == _xpTable.GetMaxLevel();
		}

		/// <summary>
		/// Gets the amount of xp between the current level and the next one. 1 if the level is not above 0.
		/// </summary>
		public static long GetMaxXpToNextLevel(this XpPerLevelTable _xpTable, int _currentLevel)
		{
			long maxXp = 1;
			if (_currentLevel > 0)
			{
				// Both indexes are clamped so the top level reuses the last gap. With 5 entries,
				// level 2 gives entries[2].xp - entries[1].xp. Level 5 clamps both indexes to 4,
				// so the current index steps back to 3.
				int nextIndex = Mathf.Min(_currentLevel, _xpTable.entries.Length - 1);
				int currentIndex = Mathf.Min(_currentLevel - 1, _xpTable.entries.Length - 1);
				if (nextIndex == currentIndex)
				{
					currentIndex--;
				}
				maxXp = _xpTable.entries[nextIndex].xp - _xpTable.entries[currentIndex].xp;
			}
			return maxXp;
		}

		/// <summary>
		/// Gets the level for the given xp. 0 if no entry was found.
		/// </summary>
		public static int GetLevelFromXp(this XpPerLevelTable _xpTable, long _xp)
		{
			int level = 0;
			XpPerLevelTable.Entry entry = _xpTable.GetXpLevelEntryFromXp(_xp);
			if (entry != null)
			{
				level = entry.level;
			}
			return level;
		}
	}
}
#endregion
