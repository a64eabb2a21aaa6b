using System;
using System.Globalization;
using Assets.Scripts.UI.Interfaces;

namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Numeric string id. Only values above zero are valid; -1 marks an invalid id.
    /// </summary>
    public class StringId : IComparable, IValidated
    {
        private readonly long m_id = -1;

        public StringId(Int64 _id)
        {
            m_id = _id;
        }

        public StringId(int _id)
        {
            m_id = _id;
        }

        public StringId(string _id)
        {
            // Text that is not a number throws here. A null string gives 0, which is invalid.
            m_id = Convert.ToInt64(_id);
        }

        public static readonly StringId Invalid = new StringId(-1);

        public override string ToString()
        {
            return m_id.ToString(CultureInfo.InvariantCulture);
        }

        public override int GetHashCode()
        {
            // Hashing by Value keeps equal ids in the same dictionary slot.
            return Value.GetHashCode();
        }

        public static bool TryParse(string _value, out StringId _id)
        {
            Int64 parsedValue = -1;
            if (Int64.TryParse(_value, out parsedValue))
            {
                _id = new StringId(parsedValue);
                return true;
            }

            // A failed parse still yields an id, set to -1, which is not Valid.
            _id = new StringId(-1);
            return false;
        }

        #region Equality

        public int CompareTo(object _obj)
        {
            if (_obj == null)
            {
                return 1;
            }

            StringId stringId = _obj as StringId;
            if (stringId != null)
            {
                // stringId converts implicitly to long, so this compares the numeric values.
                return Value.CompareTo(stringId);
            }
            else
            {
                throw new ArgumentException("Right hand side must be, or be convertible to StringId");
            }
        }

        public bool Equals(StringId _other)
        {
            if (ReferenceEquals(_other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, _other))
            {
                return true;
            }

            return Value.Equals(_other.Value);
        }

        public override bool Equals(object _obj)
        {
            return Equals(_obj as StringId);
        }

        #endregion

        #region IValidated implementation

        public bool Valid
        {
            get { return ValidStringId(Value); }
        }

        #endregion

        public long Value
        {
            get { return m_id; }
        }

        public static bool ValidStringId(long _stringId)
        {
            return _stringId > 0;
        }

        #region type cast

        /// <summary>
        /// A null StringId throws here.
        /// </summary>
        public static implicit operator long(StringId _id)
        {
            return _id.m_id;
        }

        /// <summary>
        /// These implicit conversions let callers pass plain numbers, as in Translate(locaKey) and
        /// Add(9770, ...).
        /// </summary>
        public static implicit operator StringId(int _id)
        {
            return new StringId(_id);
        }

        public static implicit operator StringId(long _id)
        {
            return new StringId(_id);
        }

        public static bool operator ==(StringId _lhs, StringId _rhs)
        {
            // Two null references compare equal.
            if (ReferenceEquals(_lhs, null))
            {
                return ReferenceEquals(_rhs, null) ? true : false;
            }

            return _lhs.Equals(_rhs);
        }

        public static bool operator !=(StringId _lhs, StringId _rhs)
        {
            return !(_lhs == _rhs);
        }

        #endregion
    }
}
