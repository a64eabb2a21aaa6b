using Assets.Scripts.Mission.UI.LogicInterface;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.SharedStatTypes;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// An abstract class representing a boolean buff
    /// </summary>
    public abstract class BooleanBuff : BuffBase
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private readonly bool m_value;

        /// <summary>
        /// Boolean buffs always pass a magnitude of 0 to the base. The flag they apply is carried
        /// only by m_value.
        /// </summary>
        protected BooleanBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, 0)
        {
            m_value = _value;
        }

        protected BooleanBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, 0)
        {
            m_value = _value;
        }

        /// <summary>
        /// This form takes both buff type and stat type. It is reached only through the private
        /// constructors that Clone uses in the subclasses.
        /// </summary>
        protected BooleanBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, 0)
        {
            m_value = _value;
        }

        /// <summary>
        /// Returns the value of a boolean buff
        /// </summary>
        public bool Value
        {
            get
            {
                return m_value;
            }
        }
    }

    /// <summary>
    /// A 'AND' boolean buff
    /// </summary>
    public class BooleanAndBuff : BooleanBuff
    {
        /// <summary>
        /// Instantiates a BooleanAndBuff for a finite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(EBuffType _buffType, int _turnDuration, bool _value)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for an infinite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(EBuffType _buffType, bool _value)
            : this(_buffType, EBuffDurationType.Infinite, 0, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for a finite duration AND interval
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, bool _value)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, _value)
        {

        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for specific durations
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, bool _value)
            : this(_buffType, _durationType, _turnDuration, 0, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for specific durations
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for specific durations
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _value)
        {

        }

        /// <summary>
        /// Instantiates a BooleanAndBuff for an infinite duration
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_value"></param>
        public BooleanAndBuff(StatTypes.EStatType _statType, bool _value)
            : this(_statType, EBuffDurationType.Infinite, 0, 0, _value)
        {
        }

        /// <summary>
        /// Only Clone calls this, so the copy keeps both the buff type and the stat type of the
        /// original.
        /// </summary>
        private BooleanAndBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _value)
        {
        }

        /// <summary>
        /// AND buffs have priority 5, one below BooleanOrBuff at 6.
        /// </summary>
        public override int Priority
        {
            get
            {
                return (int)LogicConstants.BuffPriorities.BooleanAnd;
            }
        }

        /// <summary>
        /// A false Value forces the stat to false whatever it was, and a true Value leaves it
        /// unchanged. With several AND buffs on one stat, it stays true only if every one of them
        /// holds true.
        /// </summary>
        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            _source.Bool = _source.Bool && Value;
        }

        /// <summary>
        /// The original and the copy share one predicate reference.
        /// </summary>
        public override object Clone()
        {
            BooleanAndBuff result = new BooleanAndBuff(Type, StatType, DurationType, TurnDuration, TurnInterval, Value)
            {
                IsActivePredicate = IsActivePredicate
            };
            return result;
        }
    }

    /// <summary>
    /// A 'OR' boolean buff
    /// </summary>
    public class BooleanOrBuff : BooleanBuff
    {
        /// <summary>
        /// Instantiates a BooleanOrBuff for a finite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(EBuffType _buffType, int _turnDuration, bool _value)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for an infinite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(EBuffType _buffType, bool _value)
            : this(_buffType, EBuffDurationType.Infinite, 0, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for a finite duration AND interval
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, bool _value)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, _value)
        {

        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for specific durations
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, bool _value)
            : this(_buffType, _durationType, _turnDuration, 0, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for specific durations
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _value)
        {
        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for specific durations
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _value)
        {

        }

        /// <summary>
        /// Instantiates a BooleanOrBuff for an infinite duration
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_value"></param>
        public BooleanOrBuff(StatTypes.EStatType _statType, bool _value)
            : this(_statType, EBuffDurationType.Infinite, 0, 0, _value)
        {
        }

        /// <summary>
        /// Only Clone calls this, so the copy keeps both the buff type and the stat type of the
        /// original.
        /// </summary>
        private BooleanOrBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _value)
        {
        }

        /// <summary>
        /// OR buffs have priority 6, one above BooleanAndBuff at 5. On a stat with both kinds, the
        /// order decides the result: starting from true, AND false then OR true gives true, while
        /// OR true then AND false gives false.
        /// </summary>
        public override int Priority
        {
            get
            {
                return (int)LogicConstants.BuffPriorities.BooleanOr;
            }
        }

        /// <summary>
        /// A true Value forces the stat to true, and a false Value leaves it as it was.
        /// </summary>
        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            _source.Bool = _source.Bool || Value;
        }

        /// <summary>
        /// The original and the copy share one predicate reference.
        /// </summary>
        public override object Clone()
        {
            BooleanOrBuff result = new BooleanOrBuff(Type, StatType, DurationType, TurnDuration, TurnInterval, Value)
            {
                IsActivePredicate = IsActivePredicate
            };
            return result;
        }
    }
}
