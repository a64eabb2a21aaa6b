/*
 * Implements turn-based stat buffs timed against LogicMain.CurrentTurn. Each buff stores a start
 * turn, a duration and an interval, and Apply runs the subclass's Compute on a stat value wrapper
 * at most once per interval while the buff is active. Buffs sort by stat type and then by a
 * Priority that each subclass supplies. OverwritingBuff replaces the wrapper's value with a stored
 * one, and its Float, Int and Bool subclasses build that stored value and rebuild themselves in
 * Clone. Every constructor chain ends in one full constructor; the chains that take a buff type
 * without a stat type afterwards read the stat type from the buff definition.
 */
using System;
using static Assets.Scripts.Mission.Definitions.BuffData;
using Assets.Scripts.Mission.UI.LogicInterface;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public abstract class BuffBase : ICloneable, IComparable<IBuff>, IBuff
    {
        private readonly EBuffType m_Type;
        private readonly StatTypes.EStatType m_StatType;
        /// <summary>
        /// First turn on which the buff can be active: the creation turn plus the interval plus the
        /// start delay.
        /// </summary>
        private readonly int m_StartTurn;
        private readonly EBuffDurationType m_DurationType;
        private readonly int m_TurnDuration;
        private readonly int m_TurnInterval;
        private readonly int m_TurnStartDelay;
        /// <summary>
        /// Turn of the last Apply call that passed the interval check; it starts out equal to
        /// m_StartTurn.
        /// </summary>
        private int m_TurnLastExecution;
        private bool m_Aborted;

        public EBuffType Type { get { return m_Type; } }
        /// <summary>
        /// Not cached: each read queries the BuffData singleton by Type.
        /// </summary>
        public IBuffDefinition Definition { get { return Singleton<Definitions.BuffData>.Instance.GetDefinition(Type); } }
        public EBuffDurationType DurationType { get { return m_DurationType; } }
        public StatTypes.EStatType StatType { get { return m_StatType; } }
        public int StartTurn { get { return m_StartTurn; } }
        public int TurnDuration { get { return m_TurnDuration; } }
        public int TurnInterval { get { return m_TurnInterval; } }
        public int TurnStartDelay { get { return m_TurnStartDelay; } }
        /// <summary>
        /// For a finite buff, it runs while the number of turns since StartTurn does not exceed
        /// TurnDuration; with StartTurn 5 and duration 3 it runs through turn 8. Before StartTurn
        /// the difference is negative, so this is true there too, and GetIsActive adds the start
        /// check.
        /// </summary>
        public bool IsRunning { get { return (!m_Aborted && (m_DurationType == EBuffDurationType.Infinite || !(LogicMain.CurrentTurn - m_StartTurn > m_TurnDuration))); } }

        public abstract int Priority { get; }

        public bool GetIsActive(IEntity _carrier)
        {
            // All three must hold: the start turn has been reached, the buff is still running, and
            // the optional predicate accepts this carrier, where a null predicate counts as
            // accepting.
            return (LogicMain.CurrentTurn >= m_StartTurn && IsRunning && (IsActivePredicate == null || IsActivePredicate(_carrier, this)));
        }

        public void Abort()
        {
            // Nothing here clears m_Aborted again, so IsRunning stays false for this instance;
            // clones are built through constructors and start with the flag false.
            m_Aborted = true;
        }

        /// <summary>
        /// Optional extra condition, checked last in GetIsActive; Clone gives the clone the same
        /// delegate.
        /// </summary>
        public Func<IEntity, IBuff, bool> IsActivePredicate { get; set; }

        /// <summary>
        /// Returns true only when Compute ran. The interval check comes first and updates
        /// m_TurnLastExecution even if the buff then proves inactive, so an inactive pass still
        /// uses up the interval. Example: interval 2, created at turn 10 with no delay: start and
        /// last execution are 12, turn 13 gives delta 1 and nothing happens, and turn 14 gives
        /// delta 2 and Compute runs. With interval 0 every call from StartTurn on passes the check.
        /// </summary>
        public bool Apply(IEntity _entity, IStatValueWrapper _wrapper, float _payload)
        {
            int turnDelta = LogicMain.CurrentTurn - m_TurnLastExecution;
            if (turnDelta >= m_TurnInterval)
            {
                m_TurnLastExecution = LogicMain.CurrentTurn;
                if (GetIsActive(_entity))
                {
                    Compute(_wrapper, _payload);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// _payload is passed straight through from Apply; OverwritingBuff ignores it.
        /// </summary>
        public abstract void Compute(IStatValueWrapper _source, float _payload);

        /// <summary>
        /// Finite buff with no start delay; the stat type comes from the definition.
        /// </summary>
        protected BuffBase(EBuffType _buffType, int _turnDuration, int _turnInterval)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, 0)
        {
        }

        /// <summary>
        /// Infinite buff with zero interval and delay, so StartTurn is the creation turn.
        /// </summary>
        protected BuffBase(EBuffType _buffType)
            : this(_buffType, EBuffDurationType.Infinite, 0, 0, 0)
        {
        }

        /// <summary>
        /// The chained constructor first stores Invalid as the stat type, and this line then
        /// replaces it from the definition of the given buff type, which works because m_Type is
        /// already set.
        /// </summary>
        protected BuffBase(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _turnStartDelay = 0)
            : this(_buffType, StatTypes.EStatType.Invalid, _durationType, _turnDuration, _turnInterval, _turnStartDelay)
        {
            m_StatType = Definition.StatType;
        }

        /// <summary>
        /// Stat-only buff: Type is EBuffType.Invalid, and the definition is not read during
        /// construction.
        /// </summary>
        protected BuffBase(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _turnStartDelay = 0)
            : this(EBuffType.Invalid, _statType, _durationType, _turnDuration, _turnInterval, _turnStartDelay)
        {
        }

        protected BuffBase(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _turnStartDelay = 0)
        {
            m_Type = _buffType;
            m_StatType = _statType;
            // Example: created at turn 10 with interval 2 and delay 1 gives StartTurn 13.
            m_StartTurn = LogicMain.CurrentTurn + _turnInterval + _turnStartDelay;
            m_DurationType = _durationType;
            m_TurnDuration = _turnDuration;
            m_TurnInterval = _turnInterval;
            m_TurnStartDelay = _turnStartDelay;
            // Because the last execution starts at StartTurn, the first Compute waits one more
            // interval after StartTurn; with interval 2 and no delay, a buff created at turn 10
            // first computes at turn 14.
            m_TurnLastExecution = m_StartTurn;
        }

        /// <summary>
        /// Subclasses rebuild through constructors, so a clone's start and last-execution turns are
        /// recomputed from the turn of cloning.
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// Sorts ascending by the stat type's integer value, then by Priority, using the difference
        /// as the sign; for example, the same stat type with priorities 1 and 3 gives -2, so the
        /// first sorts earlier. other is dereferenced, so it must not be null.
        /// </summary>
        public int CompareTo(IBuff other)
        {
            int comparisonResult = (int)StatType - (int)other.StatType;
            if (comparisonResult == 0)
            {
                comparisonResult = Priority - other.Priority;
            }
            return comparisonResult;
        }
    }

    /// <summary>
    /// Buff whose Compute copies a fixed stored wrapper over the target value; no start delay is
    /// passed on, so these buffs always use delay 0.
    /// </summary>
    public abstract class OverwritingBuff : BuffBase
    {
        /// <summary>
        /// The stored value copied in on each Compute; subclasses read its typed field when
        /// cloning.
        /// </summary>
        protected readonly IStatValueWrapper m_Value;

        protected OverwritingBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, IStatValueWrapper _value)
            : base(_buffType, _turnDuration, _turnInterval)
        {
            m_Value = _value;
        }

        protected OverwritingBuff(EBuffType _buffType, IStatValueWrapper _value)
            : base(_buffType)
        {
            m_Value = _value;
        }

        protected OverwritingBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, IStatValueWrapper _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval)
        {
            m_Value = _value;
        }

        protected OverwritingBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, IStatValueWrapper _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval)
        {
            m_Value = _value;
        }

        protected OverwritingBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, IStatValueWrapper _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval)
        {
            m_Value = _value;
        }

        public override int Priority { get { return (int)LogicConstants.BuffPriorities.Overwriting; } }

        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            // The result ignores both the current value and _payload.
            _source.CopyFrom(m_Value);
        }
    }

    /// <summary>
    /// Stores its value in a StatValueWrapper_Float.
    /// </summary>
    public class OverwritingBuff_Float : OverwritingBuff
    {
        public OverwritingBuff_Float(EBuffType _buffType, int _turnDuration, int _turnInterval, float _value)
            : base(_buffType, _turnDuration, _turnInterval, new StatValueWrapper_Float { Float = _value })
        {
        }

        public OverwritingBuff_Float(EBuffType _buffType, float _value)
            : base(_buffType, new StatValueWrapper_Float { Float = _value })
        {
        }

        public OverwritingBuff_Float(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Float { Float = _value })
        {
        }

        public OverwritingBuff_Float(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Float { Float = _value })
        {
        }

        public OverwritingBuff_Float(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Float { Float = _value })
        {
        }

        public override object Clone()
        {
            // Using the constructor that takes both buff type and stat type copies the stat type
            // instead of reading it from the definition; the predicate delegate is shared with the
            // original.
            return new OverwritingBuff_Float(Type, StatType, DurationType, TurnDuration, TurnInterval, m_Value.Float) { IsActivePredicate = IsActivePredicate };
        }
    }

    /// <summary>
    /// Stores its value in a StatValueWrapper_Int.
    /// </summary>
    public class OverwritingBuff_Int : OverwritingBuff
    {
        public OverwritingBuff_Int(EBuffType _buffType, int _turnDuration, int _turnInterval, int _value)
            : base(_buffType, _turnDuration, _turnInterval, new StatValueWrapper_Int { Int = _value })
        {
        }

        public OverwritingBuff_Int(EBuffType _buffType, int _value)
            : base(_buffType, new StatValueWrapper_Int { Int = _value })
        {
        }

        public OverwritingBuff_Int(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Int { Int = _value })
        {
        }

        public OverwritingBuff_Int(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Int { Int = _value })
        {
        }

        public OverwritingBuff_Int(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, int _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Int { Int = _value })
        {
        }

        public override object Clone()
        {
            // Copies the stored int and both types; timing restarts from the current turn.
            return new OverwritingBuff_Int(Type, StatType, DurationType, TurnDuration, TurnInterval, m_Value.Int) { IsActivePredicate = IsActivePredicate };
        }
    }

    /// <summary>
    /// Stores its value in a StatValueWrapper_Bool.
    /// </summary>
    public class OverwritingBuff_Bool : OverwritingBuff
    {
        public OverwritingBuff_Bool(EBuffType _buffType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _turnDuration, _turnInterval, new StatValueWrapper_Bool { Bool = _value })
        {
        }

        public OverwritingBuff_Bool(EBuffType _buffType, bool _value)
            : base(_buffType, new StatValueWrapper_Bool { Bool = _value })
        {
        }

        public OverwritingBuff_Bool(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Bool { Bool = _value })
        {
        }

        public OverwritingBuff_Bool(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Bool { Bool = _value })
        {
        }

        public OverwritingBuff_Bool(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, bool _value)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, new StatValueWrapper_Bool { Bool = _value })
        {
        }

        public override object Clone()
        {
            // Copies the stored bool and both types; timing restarts from the current turn.
            return new OverwritingBuff_Bool(Type, StatType, DurationType, TurnDuration, TurnInterval, m_Value.Bool) { IsActivePredicate = IsActivePredicate };
        }
    }
}
