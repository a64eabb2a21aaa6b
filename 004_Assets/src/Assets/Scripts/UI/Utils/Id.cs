/*
 * Wraps a long as an identifier typed by T, so ids of different kinds cannot be mixed without a
 * cast. Equality, hashing, the invariant-culture string form and serialization all use the wrapped
 * long, and -1 marks the invalid id.
 */
using System;
using System.Globalization;
using Assets.Scripts.UI.Interfaces;
using SharedBaseLib.Serialization;

#region Assets.Scripts.UI.Utils
namespace Assets.Scripts.UI.Utils
{
	public struct Id<T> : IValidated, IEquatable<Id<T>>
	{
		public static readonly Id<T> Invalid = new Id<T>(-1);
		private long m_id;
		public Id(long _id) { m_id = _id; }
		/// <summary>
		/// Compares through the implicit long conversion, so only -1 counts as invalid;
		/// default(Id&lt;T&gt;) holds 0 and is valid.
		/// </summary>
		public bool Valid { get { return !(m_id == (long)Invalid); } }
		public override string ToString() { return m_id.ToString(CultureInfo.InvariantCulture); }
		public override bool Equals(object _obj)
		{
			if (ReferenceEquals(null, _obj)) return false;
			return _obj is Id<T> && Equals((Id<T>)_obj);
		}
		public bool Equals(Id<T> _other) { return m_id.Equals(_other.m_id); }
		public override int GetHashCode() { return m_id.GetHashCode(); }
		public void Serialize(DataSerializerBase _ser) { m_id = _ser.SerializeInt64("Id", m_id); }
		public static implicit operator long(Id<T> _id) { return _id.m_id; }
		public static explicit operator Id<T>(long _value) { return new Id<T>(_value); }
		public static bool operator == (Id<T> _lhs, Id<T> _rhs) { return _lhs.m_id == _rhs.m_id; }
		public static bool operator != (Id<T> _lhs, Id<T> _rhs) { return !(_lhs == _rhs); }
		/// <summary>
		/// Returns a new id, as IdGenerator relies on to advance.
		/// </summary>
		public static Id<T> operator +(Id<T> _id, int _value) { return new Id<T>(_id.m_id + _value); }
	}
}
#endregion
