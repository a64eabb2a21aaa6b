/*
 * Holds one typed stat value in a wrapper of type T, and sends every typed property write through
 * one path. The setter fills a static scratch wrapper. SetValue then compares it with the current
 * value, lets subclasses adjust it through FixValue when a collection is present and not
 * initializing, copies it into the member and reports the change along with the previous value.
 * The scratch wrappers are static per T, so every StatValue of the same T shares them, and each
 * setter's SetValue must finish before the next write. Wrapper-level methods such as
 * CopyFrom(IStatValueWrapper), Reset and ApplyBuff skip that path entirely.
 */
using Assets.Scripts.Mission.Utilities;
using JetBrains.Annotations;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public class StatValue<T> : StatValueBase<T>, IDataSerializable, IReadonlyStatValueBase, IStatValueWrapperContainer, IStatValueBase, IManagedStatValueBase, IReadonlyStatValue, IStatValue, ITorbevoDataSerializable, ITorbevoDataTemplateSerializable, ITorbevoDataDeSerializable
        where T : class, IStatValueWrapper, new()
    {        
        /// <summary>
        /// Owned wrapper holding the current value. It starts as a clone of the shared default, and
        /// later writes copy into it rather than replace it, which is why it can stay readonly.
        /// </summary>
        protected readonly T m_ValueWrapper;
        
        public StatValue (StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
            : base (_statType, _statValueCollection)
        {                        
            this.m_ValueWrapper = (T)s_DefaultValue.Clone();
            
            bool changed;            
            // FixValue is virtual, so a subclass override runs here before that subclass's
            // constructor body has assigned its fields. StatValueClamped, for instance, sees null
            // providers at this point and leaves the default unchanged.
            FixValue(this.m_ValueWrapper, out changed);
        }

        #region Read/Write

        /// <summary>
        /// Shared scratch buffers, one pair per closed type T. Setters stage the new value in
        /// s_TmpNewValueWrapper, and SetValue snapshots the current one in s_TmpOldValueWrapper.
        /// That snapshot is also the instance handed to OnValueChanged, so its content only holds
        /// until the next write to any stat of the same T.
        /// </summary>
        protected static readonly T s_TmpNewValueWrapper = new T();
	    protected static readonly T s_TmpOldValueWrapper = new T();

        #region Read/Write default override: Wrapper

        [PublicAPI]
        public IStatValueWrapper ValueWrapper
        {
            get { return this.m_ValueWrapper; }
        }

        #endregion

        #region Read/Write default override: Proxies

        /// <summary>
        /// Returns 0, if stored type is not convertible to int/float/unsigned
        /// </summary>
        [PublicAPI]
        public virtual int Value_int
        {
            get { return this.m_ValueWrapper.Int; }
            
            set
            {
	            // Stage the value in the shared scratch wrapper and let SetValue take it from
	            // there; every setter below repeats this two-step pattern, so nothing may write
	            // another stat of this T in between.
	            s_TmpNewValueWrapper.Int = value;
                this.SetValue();
            }
        }

        /// <summary>
        /// Returns 0, if stored type is not convertible to int/float/unsigned
        /// </summary>
        [PublicAPI]
        public virtual float Value_float
        {
            get { return this.m_ValueWrapper.Float; }
            
            set
            {
	            s_TmpNewValueWrapper.Float = value;
                this.SetValue();
            }
        }
        
        /// <summary>
        /// Returns 0, if stored type is not convertible to int/float/unsigned
        /// </summary>
        [PublicAPI]
        public virtual float Value_number
        {
            get { return this.m_ValueWrapper.Number; }
            
            set
            {
	            s_TmpNewValueWrapper.Number = value;
                this.SetValue();
            }
        }

        [PublicAPI]
        public bool Value_bool
        {
            get { return this.m_ValueWrapper.Bool; }
            
            set
            {
	            s_TmpNewValueWrapper.Bool = value;
                this.SetValue();
            }
        }
        
        [PublicAPI]
        public string Value_string
        {
            get { return this.m_ValueWrapper.String; }
            
            set
            {
	            s_TmpNewValueWrapper.String = value;
                this.SetValue();
            }
        }

        [PublicAPI]
        public EntityId Value_EntityId
        {
            get { return this.m_ValueWrapper.EntityId; }
            
            set
            {
	            s_TmpNewValueWrapper.EntityId = value;
                this.SetValue();
            }
        }
        
        [PublicAPI]
        public Vector3 Value_Vector3
        {
            get { return this.m_ValueWrapper.Vector3; }
            
            set
            {
	            s_TmpNewValueWrapper.Vector3 = value;
                this.SetValue();
            }
        }
        
        #endregion        
        #endregion

        #region Read-only override

        public override string ToString()
        {
            // Float and int go through the virtual Value_float and Value_int getters, so overrides
            // such as level scaling in StatValueWithOwner show up in the text. Other types fall
            // back to the wrapper's own ToString.
            if (this.ValueType == typeof(float))
            {
                return Value_float.ToString();
            }
            if (this.ValueType == typeof(int))
            {
                return Value_int.ToString();
            }
            return this.m_ValueWrapper.ToString();
        }
        
        #region Read-only override: Flags

        public override bool HasDefaultValue
        {
            // Compares the raw wrapper with the static default of this T; subclasses may add
            // further conditions.
            get { return this.m_ValueWrapper.Equals(s_DefaultValue); }
        }

        #endregion        
        
        public override bool HasEqualValue(IReadonlyStatValueBase _other)
        {
            StatValue<T> otherStat = (_other as StatValue<T>);
            // The cast makes this comparison use StatValueBase's == overload. A failed cast gives
            // null == null, which is true by reference, while a real instance evaluates
            // Equals(null), which is false, so this acts as a null check. Stats with a different
            // wrapper type are therefore never equal, even when their numbers match.
            if ((StatValueBase<T>)otherStat == null)
            {
                return false;
            }
            return m_ValueWrapper.Equals(otherStat.m_ValueWrapper);
        }
        
        #endregion
        
        #region Read-only interface

        public float GetPayload()
        {
            // Reads the raw wrapper, not the virtual Value_number, so level scaling added by
            // subclasses is not included; wrappers without a number interface yield 0.
            INumberStatValueWrapper valueAsNumber = (this.ValueWrapper as INumberStatValueWrapper);
            if (valueAsNumber != null)
            {
                return valueAsNumber.Number;
            }
            return 0f;
        }
        
	    public bool HasEqualValue(IStatValueWrapper _statValueWrapper)
        {
            return m_ValueWrapper.Equals(_statValueWrapper);
        }
        
        #endregion

        #region Write

        #region Write default override

        public override void CopyFrom(IReadonlyStatValueBase _other)
        {
	        // A scaled source contributes its computed Value_number instead of its raw wrapper, so
	        // the scaling is baked into the copied number. Any other source must implement
	        // IStatValueWrapperContainer, or the cast throws InvalidCastException.
	        IScalableStat otherAsScalable = (_other as IScalableStat);
	        if ((otherAsScalable != null)
		        && _other.IsScaled)
	        {
		        s_TmpNewValueWrapper.Number = otherAsScalable.Value_number;
	        }
	        else
	        {
		        IStatValueWrapperContainer other = (IStatValueWrapperContainer)_other;
		        s_TmpNewValueWrapper.CopyFrom(other.ValueWrapper);
	        }

	        // Going through SetValue means the copy is adjusted and notified like a normal
	        // property write.
	        this.SetValue();
        }
        
        #endregion

        #region Write interface

		public void CopyTo(IStatValueWrapper _wrapper)
        {
            _wrapper.CopyFrom(m_ValueWrapper);
        }
        
        /// <summary>
        /// Unlike the property setters, this method and Reset write the member directly: no
        /// IsWritingAllowed check, no FixValue adjustment and no OnValueChanged notification.
        /// </summary>
        public void CopyFrom(IStatValueWrapper _wrapper)
        {
            m_ValueWrapper.CopyFrom(_wrapper);
        }
        
        public void Reset()
        {
            m_ValueWrapper.CopyFrom(s_DefaultValue);
        }
        
        #endregion

        public override void ApplyBuff(IBuff _buff, IEntity _entity, float _payload)
        {
            if (!this.IsWritingAllowed)
            {
                return;
            }
            // The buff mutates the member wrapper in place, so the result is neither passed
            // through FixValue nor reported to the collection.
            _buff.Apply(_entity, m_ValueWrapper, _payload);
        }

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            // Copying through CopyFrom applies the same scaling and adjustment rules as any other
            // copy; a plain StatValue has no collection, so no notification follows.
            StatValue<T> clone = new StatValue<T>(this.StatType, _newStatValueCollection);
            clone.CopyFrom(this);
            return clone;
        }
	    
	    #region Serialization

        public virtual void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            // The wrapper serializes inside a node named "Value", and the caller's _name is passed
            // on to the wrapper rather than used for the node.
            _s.SerializeBeginNode("Value");
            m_ValueWrapper.Serialize(_name, _s, _customData);
            _s.SerializeEndNode();
        }
        
        #endregion
        
        #endregion

        #region Helpers

        #region Value Fixing

        /// <summary>
        /// Hook for subclasses to adjust the staged value in place and report whether they did; the
        /// base keeps every value as given.
        /// </summary>
        protected virtual void FixValue(T _newValueWrapper, out bool _changed)
        {
            _changed = false;
        }

        #endregion

        #region SetValue

        protected void SetValue()
        {
            if (!this.IsWritingAllowed)
            {
                return;
            }

	        // Snapshot the current value first; once the member is overwritten, this copy is the
	        // only record of the old value passed to OnValueChanged.
	        s_TmpOldValueWrapper.CopyFrom(m_ValueWrapper);

            // Equal values end here with no adjustment or notification, e.g. setting 5 on a stat
            // already at 5 does nothing.
            if (!s_TmpNewValueWrapper.Equals(s_TmpOldValueWrapper))
            {
                bool changed = false;
                // The base StatValueCollection getter returns null, so only subclasses that
                // override it, such as StatValueClamped and StatValueWithOwner, get adjustment and
                // notification.
                StatValueCollection statValueCollection = this.StatValueCollection;

                // Fix if collection allows and there are any limits defined
                if ((statValueCollection != null) 
                    && (statValueCollection.AccessMode != StatValueCollection.EAccessMode.Initialization))
                {
                    // Fix in place
                    this.FixValue(s_TmpNewValueWrapper, out changed);
                }

                // Finally write value to member
                m_ValueWrapper.CopyFrom(s_TmpNewValueWrapper);

                // Collection shall be notified
                if (statValueCollection != null)
                {
                    // Skip notification only if fixing restored the old value
                    if (!changed
                        || !m_ValueWrapper.Equals(s_TmpOldValueWrapper))
                    {
                        // Example with an upper clamp of 10: old 10 and new 15 is pulled back to
                        // 10, changed is true and the values match, so no event fires; old 8 and
                        // new 15 becomes 10 and the event fires with old 8.
                        statValueCollection.OnValueChanged(this, s_TmpOldValueWrapper);
                    }
                }
            }
        }
        #endregion
        
        #endregion

    }
}
