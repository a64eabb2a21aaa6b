/*
 * Base for typed stat values. It keeps the stat type, derives unit, category and scaling from the
 * StatTypes lookups, and answers type questions from one static default wrapper per T. Equality
 * from Equals and the == operator is routed into the abstract HasEqualValue, so subclasses define
 * what counts as the same value.
 */
using Assets.Scripts.Mission.Utilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public abstract class StatValueBase<T> : IReadonlyStatValueBase, IStatValueBase, ITorbevoDataSerializable
        where T : class, IStatValueWrapper, new()
    {        
        /// <summary>
        /// One default instance per closed T, shared by every stat of that T. StatValue clones it
        /// for new values and compares against it for HasDefaultValue, so it must not be modified.
        /// </summary>
        [PublicAPI] protected static readonly T s_DefaultValue = new T();
         
        private readonly StatTypes.EStatType m_statType;
        
        #region Runtime

        /// <summary>
        /// Static initializers run in textual order, so s_DefaultValue above already exists here.
        /// The enum type is read once per T and stays null for non-enum wrappers.
        /// </summary>
        private static readonly System.Type s_EnumValueType = (s_DefaultValue is IEnumStatValueWrapper 
            ? ((IEnumStatValueWrapper)s_DefaultValue).EnumType 
            : null);
       
        public static System.Type ValueTypeStatic
        {
            get
            {
                T defaultValue = s_DefaultValue;
                // The value type comes from the default wrapper, so every stat with the same T
                // reports the same type regardless of its stat type.
                return defaultValue.ValueType;
            }
        }

        public System.Type ValueType
        {
            get { return ValueTypeStatic; }
        }

        public StatTypes.EStatType StatType
        {
            get { return m_statType; }
        }

        public StatTypes.EStatUnit Unit
        {
            // Unit and category are looked up from the stat type on each access rather than
            // stored.
            get { return StatTypes.GetStatUnit(StatType); }
        }

        public StatTypes.EStatCategory Category
        {
            get { return StatTypes.GetStatCategory(StatType); }
        }

        /// <summary>
        /// Category holds one value, so at most one of these three checks is true, and a category
        /// outside Immutable, Mutable and Computed makes all three false.
        /// </summary>
        public bool IsImmutable
        {
            get
            {
                return (Category == StatTypes.EStatCategory.Immutable);
            }
        }

        public bool IsMutable
        {
            get
            {
                return (Category == StatTypes.EStatCategory.Mutable);
            }
        }

        public bool IsComputed
        {
            get
            {
                return (Category == StatTypes.EStatCategory.Computed);
            }
        }

        /// <summary>
        /// Scaling belongs to the stat type; StatValueWithOwner uses it to decide whether reads add
        /// the level increment.
        /// </summary>
        public bool IsScaled
        {
            get
            {
                return StatTypes.GetIsScaled(StatType);
            }
        }
         
        #endregion

        protected StatValueBase (StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
        {
            // Only the stat type is kept here; subclasses that need the collection store it
            // themselves and override StatValueCollection.
            m_statType = _statType;

            Debug.Assert(this.StatType == _statType);
        }

        #region Read-only default override

        public abstract void ApplyBuff(IBuff _buff, IEntity _entity, float _payload);
        
        public abstract IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection);
        public abstract void CopyFrom(IReadonlyStatValueBase _other);
        
        #region Read-only default override: Flags

        public abstract bool HasDefaultValue { get; }

        #endregion       

        public abstract bool HasEqualValue(IReadonlyStatValueBase _other);
        
        /// <summary>
        /// Any object that isn't an IReadonlyStatValueBase is unequal; otherwise the subclass's
        /// HasEqualValue decides, e.g. StatValue compares wrappers.
        /// </summary>
        public override bool Equals(object obj)
        {
            IReadonlyStatValueBase other = (obj as IReadonlyStatValueBase);
            if (other == null)
            {
                return false;
            }
            return HasEqualValue(other);
        }
        #endregion

        #region Read-only interface impl

        #region Flags

        public bool IsWritingAllowed
        {
            get
            {
                // Every instance returns true here, so the IsWritingAllowed guards in StatValue
                // pass for all of them.
                return true;
            }
        }
        
        public System.Type EnumValueType
        {
            get { return s_EnumValueType; }
        }
        #endregion

        public virtual StatValueCollection StatValueCollection
        {
            // Null here means StatValue.SetValue neither adjusts nor notifies; subclasses that
            // track a collection override this.
            get { return null; }
        }
         
        #endregion

        #region Helpers

        /// <summary>
        /// Trace: a == a is true by reference, and null == x is true only when x is also null.
        /// Otherwise the left operand's Equals decides, so a live stat == null is false because
        /// Equals rejects null.
        /// </summary>
        public static bool operator ==(StatValueBase<T> _this, object _other)
        {
            // Compare underlying reference
            if (ReferenceEquals(_this, _other))
            {
                return true;
            }

            // If one instance is null but the other is not
            if (ReferenceEquals(_this, null))
            {
                return false;
            }                    

            // Compare values

            return _this.Equals(_other);
        }

        public static bool operator !=(StatValueBase<T> _this, object _other)
        {
            return !(_this == _other);
        }

        #endregion        
        
    }
}
