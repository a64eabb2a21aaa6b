/*
 * Base for string-backed identifier types. It stores the string once at construction, treats a
 * null or empty string as not valid, and orders, equates and hashes by ordinal string content.
 * ToString and the implicit string conversion turn missing values into text instead of failing.
 */
using Assets.Scripts.UI.Interfaces;
using System;

namespace Assets.Scripts.UI.Types
{
	public abstract class UIStringType : IComparable, IValidated
	{
		public string Value
		{
			get;
			private set;
		}

		public virtual bool Valid
		{
			get
			{
				return !string.IsNullOrEmpty(Value);
			}
		}

		protected UIStringType(string _value)
		{
			Value = _value;
		}

		protected UIStringType()
		{
			Value = string.Empty;
		}

		/// <summary>
		/// A null Value yields the text NULL rather than a null reference.
		/// </summary>
		public override string ToString()
		{
			return Value ?? "NULL";
		}

		/// <summary>
		/// A null argument returns 1. Ordinal comparison orders by character code, so "B" sorts
		/// before "a".
		/// </summary>
		public int CompareTo(object _obj)
		{
			if (_obj == null)
			{
				return 1;
			}
			UIStringType other = _obj as UIStringType;
			if (other != null)
			{
				return string.Compare(Value, other.Value, StringComparison.Ordinal);
			}
			throw new ArgumentException("Right hand side must be UIStringType");
		}

		/// <summary>
		/// Only Value is compared, so two different subclasses holding the same string are equal.
		/// </summary>
		public bool Equals(UIStringType _other)
		{
			if (ReferenceEquals(_other, null))
			{
				return false;
			}
			if (ReferenceEquals(this, _other))
			{
				return true;
			}
			return string.Equals(Value, _other.Value);
		}

		public override bool Equals(object _obj)
		{
			return Equals(_obj as UIStringType);
		}

		public override int GetHashCode()
		{
			return (Value == null) ? 0 : Value.GetHashCode();
		}

		public static implicit operator string(UIStringType _type)
		{
			// A null wrapper becomes an empty string, while a wrapper holding null becomes NULL
			// through ToString.
			return (_type != null) ? _type.ToString() : string.Empty;
		}

		public static bool operator ==(UIStringType _lhs, UIStringType _rhs)
		{
			if (ReferenceEquals(_lhs, null))
			{
				return ReferenceEquals(_rhs, null);
			}
			return _lhs.Equals(_rhs);
		}

		public static bool operator !=(UIStringType _lhs, UIStringType _rhs)
		{
			return !(_lhs == _rhs);
		}
	}
}
