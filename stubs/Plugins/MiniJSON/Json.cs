// Stands in for MiniJSON (Json.Deserialize/Json.Serialize): a small JSON reader and writer of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	/// <summary>
	/// Objects read as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long,
	/// other numbers as double. Malformed text reads as null.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				int pos = 0;
				object value = ReadValue(json, ref pos);
				SkipWhite(json, ref pos);
				// Text after the first value makes the whole read null here, whereas MiniJSON
				// returns that first value and ignores the rest.
				return pos == json.Length ? value : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(obj, sb);
			return sb.ToString();
		}

		private static void SkipWhite(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
				pos++;
		}

		private static object ReadValue(string s, ref int pos)
		{
			SkipWhite(s, ref pos);
			char c = s[pos];
			if (c == '{')
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				pos++;
				SkipWhite(s, ref pos);
				if (s[pos] == '}') { pos++; return dict; }
				while (true)
				{
					SkipWhite(s, ref pos);
					if (s[pos] != '"') throw new FormatException();
					string key = ReadString(s, ref pos);
					SkipWhite(s, ref pos);
					if (s[pos++] != ':') throw new FormatException();
					dict[key] = ReadValue(s, ref pos);
					SkipWhite(s, ref pos);
					c = s[pos++];
					if (c == '}') return dict;
					if (c != ',') throw new FormatException();
				}
			}
			if (c == '[')
			{
				List<object> list = new List<object>();
				pos++;
				SkipWhite(s, ref pos);
				if (s[pos] == ']') { pos++; return list; }
				while (true)
				{
					list.Add(ReadValue(s, ref pos));
					SkipWhite(s, ref pos);
					c = s[pos++];
					if (c == ']') return list;
					if (c != ',') throw new FormatException();
				}
			}
			if (c == '"')
				return ReadString(s, ref pos);
			if (Word(s, ref pos, "true")) return true;
			if (Word(s, ref pos, "false")) return false;
			if (Word(s, ref pos, "null")) return null;

			int start = pos;
			while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
				pos++;
			string number = s.Substring(start, pos - start);
			long whole;
			if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
				return whole;
			return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static bool Word(string s, ref int pos, string word)
		{
			if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
				return false;
			pos += word.Length;
			return true;
		}

		private static string ReadString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (true)
			{
				char c = s[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = s[pos++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						pos += 4;
						break;
					default: sb.Append(c); break;
				}
			}
		}

		private static void Write(object value, StringBuilder sb)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string || value is char || value is Enum)
			{
				WriteString(value.ToString(), sb);
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				IDictionary dict = (IDictionary)value;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(entry.Key.ToString(), sb);
					sb.Append(':');
					Write(entry.Value, sb);
				}
				sb.Append('}');
			}
			else if (value is IList)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IList)value)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(item, sb);
				}
				sb.Append(']');
			}
			else if (value is float)
			{
				sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double)
			{
				sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && Type.GetTypeCode(value.GetType()) >= TypeCode.SByte && Type.GetTypeCode(value.GetType()) <= TypeCode.Decimal)
			{
				sb.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				WriteString(value.ToString(), sb);
			}
		}

		private static void WriteString(string s, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
