/*
 * Formats a loot module template's duration as localized text: a mission count or a time span, in
 * long or short wording chosen at construction.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using System;

namespace Assets.Scripts.UI.Types
{
	public class UIShopModuleQuality : IFormattable
	{
		private readonly LootTemplate.ModuleTemplate m_quality;

		private readonly bool m_useShortString;

		private static readonly StringId s_longMisisonCount = (StringId)2011;

		private static readonly StringId s_longMissionTime = (StringId)2012;

		private static readonly StringId s_shortMissionCount = (StringId)5625;

		private static readonly StringId s_shortMissionTime = (StringId)5626;

		public UIShopModuleQuality(LootTemplate.ModuleTemplate _quality, bool _useShortString = false)
		{
			m_quality = _quality;
			m_useShortString = _useShortString;
		}

		public override string ToString()
		{
			return ToString(string.Empty, null);
		}

		public string ToString(string _format)
		{
			return ToString(_format, null);
		}

		/// <summary>
		/// Missions put the duration in as an integer under "value"; time durations are read as
		/// seconds and passed as a duration under "time". Any other duration type returns the
		/// number through plain ToString. Format and provider are never used.
		/// </summary>
		public string ToString(string _format, IFormatProvider _formatProvider)
		{
			LocalizationManager instance = LocalizationManager.Instance;
			if (m_quality.durationType == EDurationType.EDurationTypeMissions)
			{
				StringId id = (!m_useShortString) ? s_longMisisonCount : s_shortMissionCount;
				return instance.Get(id, new StringMapper
				{
					{
						"value",
						instance.GetInteger(m_quality.duration)
					}
				});
			}
			if (m_quality.durationType == EDurationType.EDurationTypeTime)
			{
				StringId id2 = (!m_useShortString) ? s_longMissionTime : s_shortMissionTime;
				return instance.Get(id2, new StringMapper
				{
					{
						"time",
						UIDuration.FromSeconds(m_quality.duration, false, true)
					}
				});
			}
			return m_quality.duration.ToString();
		}
	}
}
