/*
 * Extension helpers that turn ModuleData into display values: remaining time or use count as text,
 * remaining milliseconds, the first modification's effect value, and a modification's unit
 * localization key. Remaining time is the expire timestamp converted to local time minus server
 * now, clamped at zero. For use-based modules the duration fields hold counts instead.
 * RetrieveSetModule uses these to return the current assassin's module-slot element only while it
 * still has something left.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SkillData = Assets.Scripts.Mission.Definitions.SkillData;

namespace Assets.Scripts.UI.Screens.ModuleScreen
{
	public static class ModuleFormatHelper
	{
		public static string BuildTimeString(this ModuleData _module)
		{
			switch (_module.durationType)
			{
				case EDurationType.DayBased:
					long ms = ComputeRemainingMilliSeconds(_module);
					// Without an expire timestamp the configured duration is shown instead. For
					// example, duration 86400 becomes 86,400,000 ms.
					if (_module.expireTimeStamp <= 0)
					{
						ms = _module.duration * 1000; //We don't have an expireTimeStamp and need to bring it into the same format as the return value of ComputeRemainingMilliSeconds
					}
					var span = UIDuration.FromMilliSeconds(ms);
					return span.ToString();
				case EDurationType.UseBased:
					// For use-based modules expireTimeStamp holds the remaining count, with
					// duration as a fallback. For example, expireTimeStamp 0 and duration 5 gives
					// Count 5.
					long c = _module.expireTimeStamp;
					if (c <= 0)
					{
						c = _module.duration; //We don't have an expireTimeStamp and need to get the count from the duration
					}
					return LocalizationManager.Instance.Get(StringId.USE_COUNT, new StringMapper {{"Count", c}});
			}
			// Any other duration type yields null.
			return null;
		}

		public static long ComputeRemainingMilliSeconds(this ModuleData _module)
		{
			if (_module == null)
			{
				return 0;
			}
			// Use-based modules return duration unchanged, which is a count rather than
			// milliseconds.
			if (_module.durationType == EDurationType.UseBased)
			{
				return _module.duration;
			}

			var computed = (long)(ServerTimeManager.ToLocalTimeMilliseconds(_module.expireTimeStamp) - Singleton<StateManager>.Instance.ServerTimeManager.Now).TotalMilliseconds;
			// Clamped so an expired module gives 0. For example, an expiry 30 s ago computes
			// -30000 and returns 0.
			var ms = Math.Max(computed, 0);
			return ms;
		}

		public static long ComputeModuleExpireInMilliSeconds(this ModuleData _module)
		{
			// Unlike ComputeRemainingMilliSeconds, use-based modules give 0 here, so the result is
			// always a time value.
			if (_module == null || _module.durationType == EDurationType.UseBased)
			{
				return 0;
			}
			
			var computed = (long)(ServerTimeManager.ToLocalTimeMilliseconds(_module.expireTimeStamp) 
				- Singleton<StateManager>.Instance.ServerTimeManager.Now).TotalMilliseconds;
			var ms = Math.Max(computed, 0);
			return ms;
		}

		/** 
		 * Returns the first entry in the modifications list. The UI does not support multiple
		 * modifications in CBD.
		 */
		public static int BuildUnitValue(this ModuleData _module)
		{
			if (_module == null || _module.modifications == null || _module.modifications.Length == 0 || _module.modifications[0] == null)
			{
				return 0;
			}
			return _module.modifications[0].effectValue;
		}
		
		public static string BuildUnitStringRaw(this ModuleData _module, int _id)
		{
			// There is no bounds check; _id must be a valid index into modifications.
			var mod = _module.modifications[_id];
			return LocalizationManager.Instance.Get(mod.BuildUnitRawKey());
		}
		
		public static StringId BuildUnitRawKey(this Modification _modification)
		{
			switch (_modification.moduleModifier)
			{
				case EModuleModifier.DataBase:
					// A DataBase modifier uses the name key of the skill's level-1 definition.
					var def = SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_modification.skillGuid, 1);
					return (StringId)def.NameLocaKey.Key;
				case EModuleModifier.DestroyChance:
					return StringId.DESTRUCTION_CHANCE_UNIT_RAW;
				case EModuleModifier.HealAmount:
					return StringId.POOL_ADD_UNIT_RAW;
				case EModuleModifier.Priority:
					return StringId.PRIORITY_UNIT_RAW;
				case EModuleModifier.UsageRate:
					return StringId.USE_RATE_UNIT_RAW;
				case EModuleModifier.UsageDestroyChance:
					return StringId.MODULES_DESTRUCTION_CHANCE_UNIT_RAW;
			}
			// Modifier types not listed map to StringId.Invalid.
			return StringId.Invalid;
		}

		public static InventoryElement RetrieveSetModule()
		{
			Assassin assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
			if (assassin == null)
			{
				return null;
			}
			var module = assassin.GetElementForSlot(EInventorySlot.ModuleSlot);
			if (module == null)
			{
				return null;
			}
			// For use-based modules this tests duration rather than expireTimeStamp, since
			// ComputeRemainingMilliSeconds returns duration for them.
			if (module.moduleData.ComputeRemainingMilliSeconds() <= 0) //this module is already dead
			{
				return null;
			}
			return module;
		}
	}
}
