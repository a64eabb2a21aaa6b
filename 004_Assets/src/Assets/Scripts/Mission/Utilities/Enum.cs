namespace Assets.Scripts.Mission.Utilities
{
    using System;
    using System.Collections.ObjectModel;
    using Assets.Scripts.Engine;
    using SharedBaseLib.Core;

    /// <summary>
    /// This is used to emulate enums having specialized base class
    /// Pretty usefull to make type inherit from enum type or enum type inherit from another enum type (!!!)
    /// Like TAs in C++
    /// </summary>
    public struct Enum<T> : IEnum where T : IEnumDefinition, new()
    {
        #region Public Constants

        /// <summary>
        /// Name returned for an invalid enumeration.
        /// </summary>
        public const string InvalidName = "Invalid";

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Initializes a new instance of the <see cref="Enum{T}"/> struct.
        /// By index constructor
        /// </summary>
        /// <param name="_index">The index.</param>
        public Enum(int _index)
        {
            if (Helpers.Verify(_index < Count))
            {
                // The stored index is shifted by one so that zero, the value of a default struct,
                // always means invalid, and Index undoes the shift. Example: index 2 is stored as
                // 3, and Invalid gives Index -1.
                m_Index = _index + 1;
            }
            else
            {
                // An index at or above Count gives the invalid value instead of pointing past the
                // name table.
                this.m_Index = 0;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Enum{T}"/> struct.
        /// By name constructor
        /// case sensitive
        /// </summary>
        /// <param name="_name">The name.</param>
        public Enum(string _name)
        {
            // Set first so the value stays invalid when the loop body never runs.
            this.m_Index = 0;
			int defaultIndex = 1;
			// Tries _name first, then each further name GetLookupName supplies for the next
			// defaultIndex, until it returns false. The first name found in the table wins.
			// m_Indices already holds the shifted index, so it goes straight into m_Index, and a
			// miss resets m_Index to zero.
			for(string enumName = _name;Capsule.m_EnumDefinition.GetLookupName(enumName, defaultIndex, ref enumName);++defaultIndex)
			{
	            // We're supposing that we can find the index
	            if (Capsule.m_Indices.TryGetValue(enumName, out this.m_Index))
	            { 
					break;
	            }
			}
        }
        #endregion

        #region Public Fields

        /// <summary>
        /// Represents an invalid enumeration.
        /// </summary>
        public static readonly Enum<T> Invalid = new Enum<T>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only a boxed Enum<T> of the same T can be equal. Any other object, including an int
            // with the same index, gives false.
            if (obj is Enum<T>)
            {
                return (Enum<T>)obj == this;
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the stored index, which matches == because equal values share it.
            int hash = m_Index;
            return hash.GetHashCode();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.m_Index > 0;
            }
        }

        /// <summary>
        /// Gets the index of the enumeration.
        /// </summary>
        public int Index
        {
            get
            {
                return this.m_Index - 1;
            }
        }

        /// <summary>
        /// Gets the name of the enumeration.
        /// </summary>
        public string Name
        {
            get
            {
                return this.ToString();
            }
        }

        /// <summary>
        /// Gets the type of the enumeration.
        /// </summary>
        public IEnumInfos Type
        {
            get
            {
                // Every value of the same T shares one EnumInfos, and each T has its own Capsule
                // tables.
                return Capsule.EnumInfos;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the representation for the current enumeration.
        /// </summary>
        public override string ToString()
        {
            return (string)this;
        }

        /// <summary>
        /// Makes an item for the current enumeration type using an index value.
        /// </summary>
        /// <param name="_index">An index value.</param>
        public IEnum Make(int _index)
        {
            return new Enum<T>(_index);
        }

        /// <summary>
        /// Makes an item for the current enumeration type using a name value.
        /// </summary>
        /// <param name="_name">A name value.</param>
        public IEnum Make(string _name)
        {
            return new Enum<T>(_name);
        }

        /// <summary>
        /// Gets the names of the enumeration.
        /// </summary>
        public static ReadOnlyCollection<string> Names
        {
            get { return Capsule.Names; }
        }

        /// <summary>
        /// Returns the number of elements of this enumeration.
        /// </summary>
        public static int Count
        {
            // m_Indices grows together with m_Names, and only through GetOrAdd.
            get { return Capsule.m_Indices.Count; }
        }

        /// <summary>
        /// Adds the specified name if that name doesn't exist.
        /// </summary>
        /// <param name="_name">The name to add.</param>
        /// <returns>The added name.</returns>
        public static Enum<T> GetOrAdd(string _name)
        {
            int index;
            if (!Capsule.m_Indices.TryGetValue(_name, out index))
            {
                // A new name gets the next shifted index, which keeps m_Names and m_Indices
                // aligned. In an empty enum, "A" is stored as 1 and sits at m_Names[0]. Names are
                // only ever added, and an existing name keeps its index.
                index = Capsule.m_Names.Count + 1;
                Capsule.m_Names.Add(_name);
                Capsule.m_Indices[_name] = index;
            }

            // Converts back to the zero-based index. The constructor's range check passes because
            // Count already includes the name just added.
            return new Enum<T>(index - 1);
        }
        #endregion

        #region Operators
        #region Commutative Operators
        /// <summary>
        /// Compares to equal
        /// </summary>
        public static bool operator ==(Enum<T> _left, Enum<T> _right)
        {
            // Compares zero-based indices, so all invalid values compare equal and the names are
            // never consulted.
            return (int)_left == (int)_right;
        }

        /// <summary>
        /// Compares to differ.
        /// </summary>
        public static bool operator !=(Enum<T> _left, Enum<T> _right)
        {
            return !(_left == _right);
        }
        #endregion

        #region Cast Operators
        /// <summary>
        /// Explicit cast operator.
        /// </summary>
        public static explicit operator int(Enum<T> _enum)
        {
            return _enum.Index;
        }

        /// <summary>
        /// Explicit cast operator.
        /// </summary>
        public static explicit operator Enum<T> (int _index)
        {
            return new Enum<T>(_index);
        }

        /// <summary>
        /// Explicit cast operator.
        /// </summary>
        public static explicit operator string(Enum<T> _enum)
        {
            if (_enum.IsValid)
            {
                // The cast gives the zero-based position in m_Names, which follows the order names
                // were added.
                return Capsule.m_Names[(int)_enum];
            }

            return InvalidName;
        }

        /// <summary>
        /// Explicit cast operator.
        /// </summary>
        public static explicit operator Enum<T>(string _name)
        {
            return new Enum<T>(_name);
        }
        #endregion
        #endregion

        #region Inner Classes
        /// <summary>
        /// Exposes basic information about enums.
        /// </summary>
        class EnumInfos : IEnumInfos
        {
            #region Constructors and Finalizers

            /// <summary>
            /// Initializes a new instance of the <see cref="EnumInfos"/> class.
            /// </summary>
            public EnumInfos()
            {
            }
            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the list of all values of the enumeration.
            /// </summary>
            public ReadOnlyCollection<string> Values
            {
                // Read live, so it includes names added after this object was created.
                get { return Enum<T>.Names; }
            }

            /// <summary>
            /// Gets the number of value of the enumeration.
            /// </summary>
            public int Count
            {
                get { return Enum<T>.Names.Count; }
            }
            #endregion
        }
        #endregion
        #region Capsule

        /// <summary>
        /// Actual content of our enum.
        /// </summary>
        static class Capsule
        {
            #region Public Fields

            /// <summary>
            /// List of names.
            /// </summary>
            public static readonly ReadOnlyCollection<string> Names;

            /// <summary>
            /// List of names. For internal use only.
            /// </summary>
            public static readonly BBList<string> m_Names = new BBList<string>();

            /// <summary>
            /// Indices of every names. For internal use only.
            /// </summary>
            public static readonly BBDictionary<string, int> m_Indices = new BBDictionary<string, int>();

            /// <summary>
            /// EnumDefinition singleton instance
            /// </summary>
            public static readonly T m_EnumDefinition = new T();

            /// <summary>
            /// Informations about the enum.
            /// </summary>
            public static readonly EnumInfos EnumInfos = new EnumInfos();
            #endregion

            #region Constructors and Finalizers

            /// <summary>
            /// Initializes the <see cref="Enum{T}.Capsule"/> class.
            /// </summary>
            static Capsule()
            {
                // Field initializers run before this body, so m_Names already exists when it is
                // wrapped. Names is a read-only view over it, so names added later through
                // GetOrAdd appear in it too.
                Names = new ReadOnlyCollection<string>(m_Names);
            }
            #endregion
        }
        #endregion

        #region Instance Fields

        /// <summary>
        /// Internal index.
        /// </summary>
        private readonly int m_Index;
        #endregion
    }
}
