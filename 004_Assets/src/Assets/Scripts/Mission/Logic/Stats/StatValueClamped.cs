/*
 * Clamps a stat value between a lower and an upper threshold, each supplied by a provider: either
 * a fixed wrapper cloned at construction or the current value of another stat in the same
 * collection. StatValue.SetValue calls the FixValue override with the staged value, which is
 * raised to the minimum and then lowered to the maximum. A missing provider or a null threshold
 * leaves that side open.
 */
using System;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Mission.Logic.Stats
{
	public class StatValueClamped<T> : StatValue<T>, IStatValueCollectionCarrier
		where T : class, IStatValueWrapper, IComparable<T>, new()
	{
		private readonly IStatValueThresholdProvider<T> m_MinValueThresholdProvider;
		private readonly IStatValueThresholdProvider<T> m_MaxValueThresholdProvider;
        private readonly StatValueCollection m_StatValueCollection;

		public StatValueClamped(StatTypes.EStatType _statType, StatValueCollection _statValueCollection, 
			IStatValueThresholdProvider<T> _minValueThresholdProvider,
			IStatValueThresholdProvider<T> _maxValueThresholdProvider)
        : base(_statType, _statValueCollection)
		{
			m_MinValueThresholdProvider = _minValueThresholdProvider;
			m_MaxValueThresholdProvider = _maxValueThresholdProvider;
	        // Storing the collection is what turns on adjustment and change notification in
	        // SetValue, which reads it through the StatValueCollection override.
	        this.m_StatValueCollection = _statValueCollection;
		}

        public override StatValueCollection StatValueCollection
        {
            get { return m_StatValueCollection; }
        }
        
        #region Thresholds

        public T MinValue
		{
			get
			{
				if (m_MinValueThresholdProvider == null)
				{
					return null;
				}
				return m_MinValueThresholdProvider.GetThreshold(this);
			}
		}
		
		public T MaxValue
		{
			get
			{
				if (m_MaxValueThresholdProvider == null)
				{
					return null;
				}
				return m_MaxValueThresholdProvider.GetThreshold(this);
			}
		}

        #endregion

        #region Fix

        protected override void FixValue(T _statValueWrapper, out bool _changed)
		{
			_changed = false;

			// Min is applied before max, so when the thresholds cross, the maximum wins: with min
			// 5 and max 3, a staged 1 becomes 5 and then 3.
			T minValue = this.MinValue;
			if ((minValue != null)
				&& (_statValueWrapper.CompareTo(minValue) < 0))
			{
				_changed = true;
				_statValueWrapper.CopyFrom(minValue);
			}

		    T maxValue = this.MaxValue;
			// Example with min 0 and max 10: a staged 15 becomes 10 with _changed true, while a
			// staged 7 passes unchanged with _changed false.
			if ((maxValue != null)
				&& (_statValueWrapper.CompareTo(maxValue) > 0))
			{
				_changed = true;
				_statValueWrapper.CopyFrom(maxValue);
			}
		}
        #endregion

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            // Providers are cloned so the copy can live in another collection; a stat-based
            // provider then resolves its threshold in that new collection.
            StatValueClamped<T> clone = new StatValueClamped<T>(StatType, _newStatValueCollection, m_MinValueThresholdProvider == null ? null : m_MinValueThresholdProvider.Clone(), m_MaxValueThresholdProvider == null ? null : m_MaxValueThresholdProvider.Clone());
            // The wrapper is copied directly, so the clone gets the exact value without clamping
            // and without notifying its new collection.
            clone.m_ValueWrapper.CopyFrom(this.m_ValueWrapper);
            return clone;
        }
	}
    
	public class StatValueConstantThresholdProvider<T> : IStatValueThresholdProvider<T>
		where T : class, IStatValueWrapper, IComparable<T>, new()
	{
		private readonly T m_Threshold;
		
		public StatValueConstantThresholdProvider(T _threshold)
		{
			// Cloning keeps later changes to the caller's wrapper from moving the threshold. A
			// null threshold fails here, so both constants passed to StatValueClampedByConstants
			// must be non-null.
			m_Threshold = (T)_threshold.Clone();
		}
		
		public T GetThreshold(StatValueClamped<T> _statValue)
		{
			// The stored instance itself is returned; FixValue only compares against it and copies
			// from it.
			return m_Threshold;
		}

        public IStatValueThresholdProvider<T> Clone()
        {
            return new StatValueConstantThresholdProvider<T>(m_Threshold);
        }
    }
    
    public class StatValueClampedByConstants<T> : StatValueClamped<T>
        where T : class, IStatValueWrapper, IComparable<T>, new()
    {
        public StatValueClampedByConstants(StatTypes.EStatType _statType, StatValueCollection _statValueCollection, 
            T _minValue,
            T _maxValue) 
            : base(_statType, _statValueCollection, 
            new StatValueConstantThresholdProvider<T>(_minValue),
            new StatValueConstantThresholdProvider<T>(_maxValue))
        {
        }
    }
    
	public class StatValueStatThresholdProvider<T> : IStatValueThresholdProvider<T>
		where T : class, IStatValueWrapper, IComparable<T>, new()
	{
		private readonly StatTypes.EStatType m_StatType;
		private readonly T m_ValueWrapper = new T();
		
		public StatValueStatThresholdProvider(StatTypes.EStatType _statType)
		{
			m_StatType = _statType;
		}
		
		public T GetThreshold(StatValueClamped<T> _statValue)
		{
			// Invalid marks an open bound, e.g. StatValueClampedByStats with Invalid as its
			// minimum clamps only from above.
			if (m_StatType == StatTypes.EStatType.Invalid)
			{
				return null;
			}
			
			// The threshold stat must be in the clamped stat's collection with the same wrapper
			// type T; a stat of another wrapper type makes the cast throw.
			StatValue<T> thresholdStat = (StatValue<T>)((_statValue.StatValueCollection).GetReadonlyStatValueBase(m_StatType));
            // The raw wrapper is copied, so a scaled threshold stat contributes its unscaled base.
            // This provider's buffer is reused on every call, which is why min and max each get
            // their own provider instance.
            thresholdStat.CopyTo(m_ValueWrapper);
			return m_ValueWrapper;
		}

        public IStatValueThresholdProvider<T> Clone()
        {
            // Only the stat type carries over; the clone gets a fresh buffer and looks the stat up
            // in whatever collection its clamped stat belongs to.
            return new StatValueStatThresholdProvider<T>(this.m_StatType);
        }
    }
    
    public class StatValueClampedByStats<T> : StatValueClamped<T>
        where T : class, IStatValueWrapper, IComparable<T>, new()
    {
        public StatValueClampedByStats(StatTypes.EStatType _statType, StatValueCollection _statValueCollection, 
            StatTypes.EStatType _minValueStatType,
            StatTypes.EStatType _maxValueStatType) 
            : base(_statType, _statValueCollection, 
            new StatValueStatThresholdProvider<T>(_minValueStatType),
            new StatValueStatThresholdProvider<T>(_maxValueStatType))
        {
        }
    }
}
