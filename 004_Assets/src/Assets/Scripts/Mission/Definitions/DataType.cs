/*
 * A typed handle that holds only a GameID. Equality, hashing, ordering and the explicit cast all
 * use that GameID. Definition and IsValid ask the manager that each subclass supplies. The
 * self-referencing TType constraint lets the class pass itself to that manager as its concrete
 * type.
 */
namespace Assets.Scripts.Mission.Definitions
{
    public abstract class DataType<TType, TDefinition> : IDataType, System.IComparable<TType>
        where TType : DataType<TType, TDefinition>, IDataType
        where TDefinition : class, Data.IDefinition
    {
        private readonly global::Database.GameID m_gameID;

        protected DataType(global::Database.GameID _gameID)
        {
            m_gameID = _gameID;
        }

        public global::Database.GameID GameID
        {
            get
            {
                return m_gameID;
            }
        }

        protected abstract IDataManager<TType, TDefinition> DataManager { get; }

        /// <summary>
        /// The manager is asked again on every access; nothing is cached.
        /// </summary>
        public TDefinition Definition { get { return DataManager.GetDefinition((TType)this); } }

        public override int GetHashCode()
        {
            return m_gameID.GetHashCode();
        }

        /// <summary>
        /// Two handles are equal when their GameIDs match; any other object falls back to reference
        /// equality from object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DataType<TType, TDefinition>)
            {
                var dataType = (DataType<TType, TDefinition>)obj;

                return m_gameID == dataType.m_gameID;
            }

            return base.Equals(obj);
        }

        public bool IsValid
        {
            get
            {
                // Both must hold: the GameID itself is valid and the manager accepts this handle.
                return global::Database.GameID.IsValid(m_gameID) && DataManager.IsValid((TType)this);
            }
        }

        /// <summary>
        /// Orders handles by their GameIDs.
        /// </summary>
        public int CompareTo(TType _other)
        {
            return m_gameID.CompareTo(_other.m_gameID);
        }

        public static explicit operator global::Database.GameID(DataType<TType, TDefinition> _type)
        {
            return _type.m_gameID;
        }

        /// <summary>
        /// Null on both sides counts as equal and null on one side as unequal; otherwise the
        /// GameIDs are compared.
        /// </summary>
        public static bool operator ==(DataType<TType, TDefinition> _left, DataType<TType, TDefinition> _right)
        {
            bool b1 = object.Equals(null, _left);
            bool b2 = object.Equals(null, _right);

            if (b1 && b2) return true;
            if (b1 || b2) return false;


            return _left.m_gameID == _right.m_gameID;
        }

        public static bool operator !=(DataType<TType, TDefinition> _left, DataType<TType, TDefinition> _right)
        {
            return !(_left == _right);
        }
    }
}
