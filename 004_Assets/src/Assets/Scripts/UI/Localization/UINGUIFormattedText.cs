/*
 * Renders any value as text, then passes the text through each format provider in the given order,
 * each one wrapping the previous result. With an NGUIBoldText followed by an NGUIColoredText, 5
 * becomes the color tag, then "[b]5[/b]", then "[-]".
 */
using System;
using Assets.Scripts.UI.State;
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    public class UINGUIFormattedText : IFormattable
    {
        private readonly object m_text;
        private readonly INGUIFormatProvider[] m_providers;

        public UINGUIFormattedText(object _text, params INGUIFormatProvider[] _providers)
        {
            m_text = _text;
            // Null becomes an empty array, so the value comes back as plain text.
            m_providers = _providers ?? new INGUIFormatProvider[0];
        }

        public override string ToString()
        {
            return ToString(string.Empty, null);
        }

        public string ToString(string _format)
        {
            return ToString(_format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A null formatProvider makes string.Format use the current culture.
            string val = string.Format(formatProvider, "{0}", m_text);
            for (int i = 0; i < m_providers.Length; i++)
            {
                val = m_providers[i].Format(val);
            }

            return val;
        }

    }
}
