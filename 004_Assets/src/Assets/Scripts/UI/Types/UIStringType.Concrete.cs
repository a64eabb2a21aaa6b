using System;

namespace Assets.Scripts.UI.Types
{
    /// <summary>
    /// Base for string identifiers. Equality compares Value across all subclasses, so a UIPath and
    /// a UIGUID holding the same text are equal.
    /// </summary>
    public class UIStringType
    {
        public UIStringType (string _id)
        {
            Value = _id;
        }

        public string Value { get; set; }

        public virtual bool Valid
        {
            get { return !string.IsNullOrEmpty ( Value ); }
        }

        public override int GetHashCode()
        {
            // Hashes Value, which keeps it consistent with Equals.
            return Value.GetHashCode ();
        }

        public override bool Equals(object _other)
        {
            var other = _other as UIStringType;

            // If parameter is null, return false.
            if (Object.ReferenceEquals (other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals (this, other))
            {
                return true;
            }

            // Return true if the fields match.
            return Value.Equals (other.Value);
        }

        public static implicit operator bool (UIStringType _id)
        {
            // True for any non-null Value, including an empty one, so this is looser than Valid.
            return _id != null && _id.Value != null;
        }

        public static implicit operator string (UIStringType _id)
        {
            return _id.Value;
        }

        /// <summary>
        /// Subclasses define no equality operators of their own, so all of them compare through
        /// this one.
        /// </summary>
        public static bool operator ==(UIStringType _lhs, UIStringType _rhs)
        {
            // If both are null, then return true
            if (Object.ReferenceEquals (_lhs, null))
            {
                if (Object.ReferenceEquals (_rhs, null))
                {
                    return true;
                }

                // Only the left hand side is null.
                return false;
            }

            // equals handles the case of null on right side
            return _lhs.Equals (_rhs);
        }

        public static bool operator !=(UIStringType _lhs, UIStringType _rhs)
        {
            return !(_lhs == _rhs);
        }
    }
}
