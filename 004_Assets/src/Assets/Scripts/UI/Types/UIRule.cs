/*
 * Turns a rule stat into the number and localized text the UI shows. A rule comes either from a
 * raw float with type and unit, or from a stat value plus its collection, in which case a numeric
 * stat is read scaled by hireling level. GetDisplayValue converts the stored value by type and
 * unit: bleed amounts become totals over the bleed duration, factors and chances become whole
 * percents, turn values are scaled by 0.1, and hiding-spot stats count set bits. ToString branches
 * on the same type and unit cases to choose integer or decimal formatting.
 */
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.UI.Types
{
	public class UIRule : IFormattable
	{
		private readonly float m_value;
		private readonly EStatType m_statType;
		private readonly EStatUnit m_statUnit;
		private readonly IReadonlyStatValueCollection m_stats;
		private readonly int m_hirelingLevel;
		private readonly bool m_isStatDelta;

		public float Value
		{
			get
			{
				return m_value;
			}
		}

		public float DisplayValue
		{
			get
			{
				return GetDisplayValue();
			}
		}

		protected UIRule(float _value, EStatType _statType, EStatUnit _statUnit, IReadonlyStatValueCollection _stats, int _hirelingLevel, bool _isStatDelta)
		{
			m_stats = _stats;
			m_value = _value;
			m_statType = _statType;
			m_statUnit = _statUnit;
			m_hirelingLevel = _hirelingLevel;
			m_isStatDelta = _isStatDelta;
		}

		public UIRule(IReadonlyStatValue _statValue, IReadonlyStatValueCollection _stats)
			: this(_statValue, _stats, 0)
		{
		}

		public UIRule(float _value, EStatType _statType, EStatUnit _statUnit)
			: this(_value, _statType, _statUnit, null, 0, false)
		{
		}

		public UIRule(float _value, EStatType _statType, EStatUnit _statUnit, bool _isStatDelta)
			: this(_value, _statType, _statUnit, null, 0, _isStatDelta)
		{
		}

		/// <summary>
		/// Value stays 0 unless the stat's value type is int or float; only then is it replaced by
		/// the collection's value scaled to the hireling level.
		/// </summary>
		public UIRule(IReadonlyStatValue _statValue, IReadonlyStatValueCollection _stats, int _hirelingLevel)
			: this(0f, _statValue.StatType, _statValue.Unit, _stats, _hirelingLevel, false)
		{
			if (_statValue.ValueType == typeof(int) || _statValue.ValueType == typeof(float))
			{
				m_value = RulesHelper.GetScaledRuleStatValue(_stats, _statValue.StatType, _hirelingLevel);
			}
		}

		private float GetDisplayValue()
		{
			float value = m_value;
			if (m_stats != null && (m_statType == EStatType.Rule_BleedAmountRelative || m_statType == EStatType.Rule_BleedAmount))
			{
				float bleedDuration = RulesHelper.GetScaledRuleStatValue(m_stats, EStatType.Rule_BleedDuration, m_hirelingLevel);
				float bleedInterval = RulesHelper.GetScaledRuleStatValue(m_stats, EStatType.Rule_BleedInterval, m_hirelingLevel);
				// Per-tick bleed becomes a total over the whole bleed, e.g. 5 per tick with
				// duration 30 and interval 10 gives 5 * 3 = 15.
				value *= bleedDuration / bleedInterval;
			}
			if (m_statUnit == EStatUnit.Factor || m_statUnit == EStatUnit.Chance)
			{
				// Rule_StealthModifierBonus skips the percent step and, matching none of the later
				// cases, returns the raw value.
				if (m_statType != EStatType.Rule_StealthModifierBonus)
				{
					// For example, 0.256 rounds to 26.
					int percent = (int)Mathf.Round(value * 100f);
					return percent;
				}
			}
			if (m_statUnit == EStatUnit.FactorBonus)
			{
				int bonusPercent = 0;
				// A delta is shown as is, 0.25 giving 25; otherwise the value is a multiplier and
				// one is taken off toward zero, so 1.25 gives 25, -1.5 gives -50 and 0 gives 0.
				bonusPercent = ((!m_isStatDelta) ? ((!(Mathf.Abs(value) > 0f)) ? 0 : ((int)Mathf.Round((value - ((!(value > 0f)) ? (-1) : 1)) * 100f))) : ((int)Mathf.Round(value * 100f)));
				return bonusPercent;
			}
			if (m_statType == EStatType.Rule_SkillCooldownDuration)
			{
				int cooldown = (int)value;
				// Skill duration is taken off only for a non-delta rule with a collection, e.g.
				// cooldown 50 minus duration 20 leaves 30, shown as 3; the result never drops
				// below 0.
				int skillDuration = (m_stats != null && !m_isStatDelta) ? m_stats.Get_int(EStatType.Rule_SkillDuration) : 0;
				int remaining = Math.Max(cooldown - skillDuration, 0);
				float cooldownTurns = (float)remaining * 0.1f;
				return cooldownTurns;
			}
			if (m_statUnit == EStatUnit.Turns)
			{
				// The value is cut to an int before scaling, so 25.7 becomes 25 and is shown as
				// 2.5.
				float turns = (int)value * 0.1f;
				return turns;
			}
			if (m_stats != null && (m_statType == EStatType.Rule_SweetMusicHidingSpots || m_statType == EStatType.Rule_GlitchHidingSpots))
			{
				// The count comes from the collection's stat, not from m_value; a mask 0b1011
				// gives 3.
				int bitCount = NumberExtensions.GetActiveBitCount(m_stats.Get_int(m_statType));
				return bitCount;
			}
			return value;
		}

		public bool DisplaysEqual(UIRule _rhs)
		{
			// Compares rendered invariant-culture text, so rules with different raw values still
			// count as equal when they print alike.
			return ToString().Equals(_rhs.ToString());
		}

		public override string ToString()
		{
			return ToString(string.Empty, CultureInfo.InvariantCulture);
		}

		public string ToString(string _format)
		{
			return ToString(_format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The provider argument is not used, and format matters only in the default branch;
		/// Rule_NotorietyIncreaseDelay prints the raw Value instead of DisplayValue.
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			switch (m_statType)
			{
			case EStatType.Rule_NotorietyIncreaseDelay:
				return LocalizationManager.Instance.GetInteger((int)Value);
			case EStatType.Rule_SweetMusicHidingSpots:
			case EStatType.Rule_GlitchHidingSpots:
				return LocalizationManager.Instance.GetInteger((int)DisplayValue);
			case EStatType.Rule_SkillCooldownDuration:
				return LocalizationManager.Instance.GetDecimal(DisplayValue);
			}
			switch (m_statUnit)
			{
			case EStatUnit.Chance:
			case EStatUnit.Factor:
			case EStatUnit.FactorBonus:
				return LocalizationManager.Instance.GetInteger((int)DisplayValue);
			case EStatUnit.Turns:
				return LocalizationManager.Instance.GetDecimal(DisplayValue);
			default:
				return LocalizationManager.Instance.GetDecimal(DisplayValue, format);
			}
		}
	}
}
