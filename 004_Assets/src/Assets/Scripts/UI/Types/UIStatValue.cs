/*
 * Formats a stat as its base value and its buffed value for localized templates. The constructor
 * builds one mapper: "value" and "base_value" hold the base, and "buffed_value" holds the buffed
 * value, colored when it differs from the base. ToString picks the buffed or base template and,
 * for factor stats, wraps the result in the percent template.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using MathNet.Numerics;
using System;
using UnityEngine;

namespace Assets.Scripts.UI.Types
{
	public class UIStatValue : IFormattable
	{
		private readonly bool m_factor;

		private readonly bool m_buffed;

		private readonly StringMapper m_context;

		private static readonly StringId s_baseValue = new StringId(2059);

		private static readonly StringId s_buffedValue = new StringId(7094);

		private static readonly StringId s_percentId = new StringId(1902);

		public UIStatValue(bool _factor, float _baseValue, float _buffedValue)
		{
			m_factor = _factor;
			// Values equal to three decimal places count as unbuffed, so 1.0001 against 1.0 is not
			// buffed.
			m_buffed = !Precision.AlmostEqualInDecimalPlaces(_baseValue, _buffedValue, 3);
			// Factor stats pass through UIUtil.FormatPercentValue first, so the mapper holds the
			// percent form, not the raw factor.
			string @decimal = LocalizationManager.Instance.GetDecimal((!m_factor) ? _baseValue : UIUtil.FormatPercentValue(_baseValue));
			m_context = new StringMapper
			{
				{
					"value",
					@decimal
				},
				{
					"base_value",
					@decimal
				}
			};
			string icuFormat = LocalizationManager.Instance.GetDecimal((!m_factor) ? _buffedValue : UIUtil.FormatPercentValue(_buffedValue));
			if (m_buffed)
			{
				// The negative color is used only when the buffed value is lower than the base; a
				// higher value gets the positive color.
				Color32 color = (_buffedValue < _baseValue) ? UIDataMapper.UITextColors.NegativeColor : UIDataMapper.UITextColors.PositiveColor;
				m_context.Add("buffed_value", new UINGUIFormattedText(icuFormat, new NGUIColoredText(color)));
			}
			else
			{
				m_context.Add("buffed_value", icuFormat);
			}
		}

		public override string ToString()
		{
			return ToString(string.Empty, null);
		}

		public string ToString(string _format)
		{
			return ToString(_format, null);
		}

		public string ToString(string _format, IFormatProvider _formatProvider)
		{
			string @string = LocalizationManager.Instance.Get(m_buffed ? s_buffedValue : s_baseValue, m_context);
			// For factors, the already filled template is inserted as formatted text into the
			// percent template.
			return (!m_factor) ? @string : LocalizationManager.Instance.Get(s_percentId, new StringMapper
			{
				{
					"value",
					new UINGUIFormattedText(@string)
				}
			});
		}
	}
}
