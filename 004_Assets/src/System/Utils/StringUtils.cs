/*
 * Word-wraps text to a column width. Line breaks are first normalized to _newline, then each
 * source line is emitted in chunks no longer than _width, preferring to break at whitespace
 * through BreakLine. Every emitted line, including the last, ends with _newline.
 */
using System;
using System.Text;

namespace System.Utils
{
    public class StringUtils
    {
        public static string Wrap(string _text, int _width, string _newline)
        {
            if (string.IsNullOrEmpty(_text))
            {
                // Null or empty input returns a dash instead of an empty string.
                return "-";
            }
            // CRLF is replaced before LF so one Windows break does not become two.
            _text = _text.Replace("\r\n", _newline);
            _text = _text.Replace("\n", _newline);
            StringBuilder builder = new StringBuilder();
            if (_width < 1)
            {
                // A width below 1 returns the normalized text without wrapping.
                return _text;
            }
            int index = 0;
            while (index < _text.Length)
            {
                int nextLineStart;
                int lineEnd = _text.IndexOf(_newline, index, StringComparison.Ordinal);
                if (lineEnd == -1)
                {
                    nextLineStart = lineEnd = _text.Length;
                }
                else
                {
                    nextLineStart = lineEnd + _newline.Length;
                }
                if (lineEnd > index)
                {
                    do
                    {
                        int count = lineEnd - index;
                        if (count > _width)
                        {
                            count = BreakLine(_text, index, _width);
                        }
                        builder.Append(_text, index, count);
                        builder.Append(_newline);
                        index += count;
                        // Whitespace left at the start of a wrapped continuation is skipped.
                        while ((index < lineEnd) && char.IsWhiteSpace(_text[index]))
                        {
                            index++;
                        }
                    }
                    while (lineEnd > index);
                }
                else
                {
                    // Empty source lines are kept as a bare _newline.
                    builder.Append(_newline);
                }
                index = nextLineStart;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the length of the chunk at _pos, up to _max, that ends before the last
        /// whitespace run. For example, "aaa bbb" with _max 5 finds the space at offset 3, backs
        /// off to 2 and returns 3. Text with no whitespace in range is cut hard at _max.
        /// </summary>
        public static int BreakLine(string _text, int _pos, int _max)
        {
            int offset;
            for (offset = _max - 1; offset >= 0; offset--)
            {
                if (char.IsWhiteSpace(_text[_pos + offset]))
                {
                    break;
                }
            }
            if (offset < 0)
            {
                return _max;
            }
            for (; (offset >= 0) && char.IsWhiteSpace(_text[_pos + offset]); offset--)
            {
            }
            return (offset + 1);
        }
    }
}
