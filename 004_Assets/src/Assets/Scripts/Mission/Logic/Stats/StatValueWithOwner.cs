/*
 * Ties a stat to its collection so that writes are reported. For stat types marked as scaled,
 * every int, float and number read adds IncrementFactor times the wrapper's LevelIncrement.
 * Setters still store the raw base value, so reading back a scaled stat returns the base plus the
 * increment.
 */
using JetBrains.Annotations;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public class StatValueWithOwner<TValue> : StatValue<TValue>, IStatValueCollectionCarrier, IScalableStat
        where TValue : class, IStatValueWrapper, new()
    {
        private readonly StatValueCollection m_StatValueCollection;

        public StatValueWithOwner (StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
			: base(_statType, _statValueCollection)
        {
            // A non-null collection here turns on change notification in StatValue.SetValue.
            this.m_StatValueCollection = _statValueCollection;
        }
	    
        #region Read-only override

        public override StatValueCollection StatValueCollection
        {
            get { return m_StatValueCollection; }
        }
	    
	    #region Properties: Scalable

	    public float LevelIncrement
	    {
		    get
		    {
			    IScalableNumberStatValueWrapper valueAsIncrementWrapper = (this.m_ValueWrapper as IScalableNumberStatValueWrapper);
			    // Wrappers without level support report 0, which leaves scaled reads equal to the
			    // base.
			    return (valueAsIncrementWrapper == null) ? 0 : valueAsIncrementWrapper.LevelIncrement;
		    }
		    set
		    {
			    // Direct cast: a wrapper without level support throws InvalidCastException. The
			    // write also bypasses SetValue, so no notification is sent.
			    IScalableNumberStatValueWrapper valueAsIncrementWrapper = (IScalableNumberStatValueWrapper)this.m_ValueWrapper;
			    valueAsIncrementWrapper.LevelIncrement = value;
		    }
	    }
	    
	    #endregion
	    
	    #region Proxies: Scalable
	    
	    [PublicAPI]
	    public override int Value_int
	    {
		    // Example: base 10, IncrementFactor 2 and LevelIncrement 1.5 give (int)13.0 = 13;
		    // fractions are truncated toward zero.
		    get { return (this.IsScaled ? (int)(base.Value_int + (StatValueCollection.IncrementFactor * this.LevelIncrement)) : base.Value_int); }
		    set
		    {
			    base.Value_int = value;
		    }
	    }

	    [PublicAPI]
	    public override float Value_float
	    {
		    get { return (this.IsScaled ? (base.Value_float + (StatValueCollection.IncrementFactor * this.LevelIncrement)) : base.Value_float); }
		    set
		    {
			    base.Value_float = value;
		    }
	    }
        
	    /// <summary>
	    /// Returns 0, if stored type is not convertible to int/float/unsigned
	    /// </summary>
	    [PublicAPI]
	    public override float Value_number
	    {
		    get
		    {
			    float value = (this.IsScaled ? (base.Value_number + (StatValueCollection.IncrementFactor * this.LevelIncrement)) : base.Value_number);
			    // For int-backed scalable wrappers the sum is truncated, e.g. 10 + 2 × 0.75 = 11.5
			    // reads as 11.
			    if (this.m_ValueWrapper is StatValueWrapperScalable_Int)
			    {
				    value = (int)value;
			    }
			    return value;
		    }
		    set
		    {
			    base.Value_number = value;
		    }
	    }
        
	    #endregion
        #endregion
        
        #region Write default override
        public override void CopyFrom(IReadonlyStatValueBase _other)
        {
            IScalableStat otherAsScalable = (_other as IScalableStat);
            // Unlike the base, a scaled source is flattened into its computed number only for an
            // unscaled target; scaled to scaled copies the raw wrapper, so base and increment stay
            // separate.
            if ((otherAsScalable != null)
                && !this.IsScaled && _other.IsScaled)
            {
                s_TmpNewValueWrapper.Number = otherAsScalable.Value_number;
            }
            else
            {
                IStatValueWrapperContainer other = (IStatValueWrapperContainer)_other;
                s_TmpNewValueWrapper.CopyFrom(other.ValueWrapper);
            }

            this.SetValue();
        }

        #endregion

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            StatValueWithOwner<TValue> clone = new StatValueWithOwner<TValue>(this.StatType, _newStatValueCollection);
            // Source and clone share the stat type, so CopyFrom copies the raw wrapper, and
            // SetValue reports it to the new collection when it differs from the clone's starting
            // default.
            clone.CopyFrom(this);
            return clone;
        }

        public override bool HasDefaultValue
        {
            // A non-zero level increment makes the value non-default even when the base wrapper
            // equals the default.
            get { return (base.HasDefaultValue && (this.LevelIncrement == 0)); }
        }
    }
}
