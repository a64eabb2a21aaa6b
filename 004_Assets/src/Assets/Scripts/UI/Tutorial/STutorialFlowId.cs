/*
 * Value type wrapping an int flow id, with -1 as Invalid. It converts implicitly to int and
 * compares by id either with another id or with any integer, so code can write checks such as id <
 * 0 or id == 5 directly.
 */
using System;

namespace Assets.Scripts.UI.Tutorial
{
    /// <summary>
    /// Tutorial Flow Id
    /// E.g. "How to use the UI"
    /// </summary>
    [Serializable]
    public struct STutorialFlowId
    {
        private readonly int m_id;

        public STutorialFlowId(int _id)
        {
            m_id = _id;
        }

        public static readonly STutorialFlowId Invalid = new STutorialFlowId(-1);

        public bool Equals(STutorialFlowId _other)
        {
            return m_id == _other.m_id;
        }

        public override bool Equals(object _obj)
        {
            if (ReferenceEquals(null, _obj)) return false;
            // Only a boxed STutorialFlowId can be equal; any other object or null gives false.
            return _obj is STutorialFlowId && Equals((STutorialFlowId)_obj);
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public override string ToString()
        {
            return m_id.ToString();
        }
        public static implicit operator int(STutorialFlowId _other)
        {
            return _other.m_id;
        }

        public static bool operator <(STutorialFlowId _lhs, STutorialFlowId _rhs)
        {
            // The right side is unwrapped to an int and passed to the long overload below, so both
            // comparison families follow one rule.
            return _lhs < _rhs.m_id;
        }

        public static bool operator >(STutorialFlowId _lhs, STutorialFlowId _rhs)
        {
            return _lhs > _rhs.m_id;
        }

        public static bool operator ==(STutorialFlowId _lhs, STutorialFlowId _rhs)
        {
            return _lhs == _rhs.m_id;
        }

        public static bool operator !=(STutorialFlowId _lhs, STutorialFlowId _rhs)
        {
            return _lhs != _rhs.m_id;
        }

        /// <summary>
        /// Example: Invalid &lt; 0 is true, because its id -1 is compared against 0 as longs.
        /// </summary>
        public static bool operator <(STutorialFlowId _lhs, long _rhs)
        {
            return _lhs.m_id < _rhs;
        }

        public static bool operator >(STutorialFlowId _lhs, long _rhs)
        {
            return _lhs.m_id > _rhs;
       }

        public static bool operator ==(STutorialFlowId _lhs, long _rhs)
        {
            return _lhs.m_id == _rhs;
        }

        public static bool operator !=(STutorialFlowId _lhs, long _rhs)
        {
            return _lhs.m_id != _rhs;
        }
    }
}
