using System;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.SharedStatTypes;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A non-generic basic buff generator.
    /// </summary>
    public abstract class CustomBuffGeneratorBase : IBuffGenerator
    {
        public abstract void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity, bool _doInversion);

        /// <summary>
        /// An Integer-value based processor that allows to 'manipulate' a value before the buff is instantiated
        /// </summary>
        /// <param name="_creator"></param>
        /// <param name="_stats"></param>
        /// <param name="_turnCount"></param>
        /// <returns></returns>
        public delegate int TurnCountProcessorDelegate(IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount);

        /// <summary>
        /// An processor that allows to 'manipulate' the buff's value before the buff is instantiated
        /// </summary>
        /// <param name="_creator"></param>
        /// <param name="_stats"></param>
        /// <param name="_value"></param>
        /// <returns></returns>
        public delegate object ValueProcessorDelegate(IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value);

        /// <summary>
        /// BuffType and StatType both start as Invalid. Each subclass constructor below sets
        /// exactly one of them, and the factories test BuffType against Invalid to decide which one
        /// the buff is built from.
        /// </summary>
        protected CustomBuffGeneratorBase(StatTypes.EStatType _valueRuleStat)
        {
            BuffType = EBuffType.Invalid;
            StatType = StatTypes.EStatType.Invalid;

            ValueRuleStat = _valueRuleStat;
        }

        /// <summary>
        /// Inversion defaults to true when not given.
        /// </summary>
        public void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity)
        {
            MakeBuffs(_result, _creator, _targetEntity, true);
        }

        /// <summary>
        /// A predicate that allows to specify which buffs are 'active'. Any buff that fails the predicate should not be instatiated
        /// </summary>
        public Func<IEntity, IBuff, bool> IsActivePredicate { get; set; }

        /// <summary>
        /// The default duration. That duration can be changed via stats at buff creation time
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// The default interval. That interval can be changed via stats at buff creation time
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Processor responsible for manipulating the duration before it is used
        /// Processors of different types don't take even the same arguments, which is just silly..
        /// </summary>
        public TurnCountProcessorDelegate DurationProcessor { get; set; }

        /// <summary>
        /// Processor responsible for manipulating the interval before it is used
        /// Processors of different types don't take even the same arguments, which is just silly..
        /// </summary>
        public TurnCountProcessorDelegate IntervalProcessor { get; set; }

        /// <summary>
        /// Processor responsible for manipulating the value before it is used
        /// Processors of different types don't take even the same arguments, which is just silly..
        /// </summary>
        public ValueProcessorDelegate ValueProcessor { get; set; }

        /// <summary>
        /// The duration type
        /// </summary>
        public EBuffDurationType DurationType { get; set; }

        /// <summary>
        /// The type of the buff. 
        /// This is explicitely intended for visual purposes.
        /// If you DO NOT set this value, then conventional logic will look into appropriate stats in order to auto-determine the type)
        /// </summary>
        public EBuffType BuffType { get; protected set; }

        /// <summary>
        /// The initial stat the buff will be apply on to
        /// If not set, this might be replaced by a rule stat (if any provided)
        /// If not set and rule stat is not specified too, then an Invalid stat type will be used, which might cause problems
        /// </summary>
        public StatTypes.EStatType StatType { get; protected set; }

        /// <summary>
        /// The 'rule stat'. Basically this is a stat that is used to fetch all of the default values. 
        /// Refer to <see cref="RuleStatTargetTypes"/> for more info
        /// </summary>
        public StatTypes.EStatType ValueRuleStat { get; private set; }

        /// <summary>
        /// With no processor the duration passes through unchanged. A processor also receives the
        /// stats already applied for the creator, so it can derive the count from them.
        /// </summary>
        protected int GetProcessedDuration(IEntity _creator, IBuffedStatsCollectionHandle _stats, int _duration)
        {
            return DurationProcessor == null ? _duration : DurationProcessor(_creator, _stats, _duration);
        }

        /// <summary>
        /// With no processor the interval passes through unchanged.
        /// </summary>
        protected int GetProcessedInterval(IEntity _creator, IBuffedStatsCollectionHandle _stats, int _interval)
        {
            return IntervalProcessor == null ? _interval : IntervalProcessor(_creator, _stats, _interval);
        }
    }

    /// <summary>
    /// A custom buff generator img for a specific value type.
    /// Allows full-customization of buffs, including the stats used to determine <c>Duration</c>, <c>Interval</c>, and <c>Value</c>, and also allows to implement custom value/turnCount processors.
    /// By opposition to the <strong>ValueCarrier</strong>,
    /// allows resulting buffs to remain active after creator has changed (also depends on the buff object used) 
    /// and is capable of overwriting stat value when its corresponding stats are missing
    /// <strong></strong>
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    public abstract class CustomBuffGenerator<TSource> : CustomBuffGeneratorBase where TSource : struct
    {
        /// <summary>
        /// Receives duration, interval and value after the rule-stat lookup and the processors have
        /// run.
        /// </summary>
        public delegate BuffBase BuffFactory(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, TSource _value, bool _doInversion);

        /// <summary>
        /// Each concrete subclass must assign this in its constructor, because MakeBuffs calls it
        /// without a check.
        /// </summary>
        protected Func<IEntity, Func<IEntity, IBuff, bool>, bool, IBuff> m_Generator;

        protected CustomBuffGenerator(StatTypes.EStatType _valueRuleStat)
            : base(_valueRuleStat)
        {
        }

        /// <summary>
        /// The Predefined value
        /// </summary>
        public TSource Value { get; set; }

        public override void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity, bool _doInversion)
        {
            BuffGenerator.ForceList(this, ref _result);

            _result.ClearIfNotEmpty();
            // Each call adds exactly one buff, and that buff carries the predicate passed here.
            _result.Add(m_Generator(_creator, IsActivePredicate, _doInversion));
        }

        protected TSource GetProcessedValue(IEntity _creator, IBuffedStatsCollectionHandle _stats, TSource _value)
        {
            // The processor returns object and the cast unboxes it, so the processor must return a
            // boxed TSource exactly. An int generator whose processor returns a boxed float or
            // long throws InvalidCastException. Returning null also throws, since TSource is a
            // value type.
            return ValueProcessor == null ? _value : (TSource)ValueProcessor(_creator, _stats, _value);
        }
    }

    /// <summary>
    /// An Integer-based buff generator.
    /// </summary>
    public class CustomBuffGenerator_int : CustomBuffGenerator<int>
    {
        /// <summary>
        /// The value rule stat is also recorded as ValueRuleStat on the base.
        /// </summary>
        public CustomBuffGenerator_int(BuffFactory _factory, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(_ruleStatBuffValue)
        {
            m_Generator =
                (entity, isActivePredicate, doInversion) =>
                {
                    // Super stats are applied only when _useSuperStats is set and the entity
                    // implements ISuperBuffsStatsCarrier; otherwise null goes to Apply. Every read
                    // happens inside the using block, before p is disposed.
                    using (var p = _ruleStatValueCollection.Apply((_useSuperStats ? entity as ISuperBuffsStatsCarrier : null)))
                    {
                        // An Invalid rule stat means the Duration property is used; any other rule
                        // stat overrides it. The processor runs after either choice: with Duration
                        // 2, no rule stat and a processor adding 1, the buff lasts 3 turns.
                        int _duration = _ruleStatBuffDuration == StatTypes.EStatType.Invalid ? Duration : p.Get_int(_ruleStatBuffDuration);
                        _duration = GetProcessedDuration(entity, p, _duration);

                        int _interval = _ruleStatBuffInterval == StatTypes.EStatType.Invalid ? Interval : p.Get_int(_ruleStatBuffInterval);
                        _interval = GetProcessedInterval(entity, p, _interval);

                        // The value follows the same rule: the Value property when the rule stat
                        // is Invalid, otherwise the int read from the stat, then the value
                        // processor.
                        int _value = _ruleStatBuffValue == StatTypes.EStatType.Invalid ? Value : p.Get_int(_ruleStatBuffValue);
                        _value = GetProcessedValue(entity, p, _value);

                        // Buff type, stat type and duration type come from the generator's own
                        // properties, never from rule stats.
                        var result = _factory(entity, BuffType, StatType, DurationType, _duration, _interval, _value, doInversion);
                        result.IsActivePredicate = isActivePredicate;
                        return result;
                    }
                };
        }
    }

    /// <summary>
    /// A Float-based buff generator.
    /// </summary>
    public class CustomBuffGenerator_float : CustomBuffGenerator<float>
    {
        public CustomBuffGenerator_float(BuffFactory _factory, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(_ruleStatBuffValue)
        {
            m_Generator =
                (entity, isActivePredicate, doInversion) =>
                {
                    using (var p = _ruleStatValueCollection.Apply((_useSuperStats ? entity as ISuperBuffsStatsCarrier : null)))
                    {
                        // Duration and interval are ints here too; only the value is a float.
                        int _duration = _ruleStatBuffDuration == StatTypes.EStatType.Invalid ? Duration : p.Get_int(_ruleStatBuffDuration);
                        _duration = GetProcessedDuration(entity, p, _duration);

                        int _interval = _ruleStatBuffInterval == StatTypes.EStatType.Invalid ? Interval : p.Get_int(_ruleStatBuffInterval);
                        _interval = GetProcessedInterval(entity, p, _interval);

                        // The value is read with Get_float unless the rule stat is Invalid, in
                        // which case the Value property is used.
                        float _value = _ruleStatBuffValue == StatTypes.EStatType.Invalid ? Value : p.Get_float(_ruleStatBuffValue);
                        _value = GetProcessedValue(entity, p, _value);

                        var result = _factory(entity, BuffType, StatType, DurationType, _duration, _interval, _value, doInversion);
                        result.IsActivePredicate = isActivePredicate;
                        return result;
                    }
                };
        }
    }

    /// <summary>
    /// A Boolean-value based buff generator.
    /// </summary>
    public class CustomBuffGenerator_bool : CustomBuffGenerator<bool>
    {
        public CustomBuffGenerator_bool(BuffFactory _factory, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(_ruleStatBuffValue)
        {
            m_Generator =
                (entity, isActivePredicate, doInversion) =>
                {
                    using (var p = _ruleStatValueCollection.Apply((_useSuperStats ? entity as ISuperBuffsStatsCarrier : null)))
                    {
                        int _duration = _ruleStatBuffDuration == StatTypes.EStatType.Invalid ? Duration : p.Get_int(_ruleStatBuffDuration);
                        _duration = GetProcessedDuration(entity, p, _duration);

                        int _interval = _ruleStatBuffInterval == StatTypes.EStatType.Invalid ? Interval : p.Get_int(_ruleStatBuffInterval);
                        _interval = GetProcessedInterval(entity, p, _interval);

                        // The value is read with Get_bool unless the rule stat is Invalid, in
                        // which case the Value property is used.
                        bool _value = _ruleStatBuffValue == StatTypes.EStatType.Invalid ? Value : p.Get_bool(_ruleStatBuffValue);
                        _value = GetProcessedValue(entity, p, _value);

                        var result = _factory(entity, BuffType, StatType, DurationType, _duration, _interval, _value, doInversion);
                        result.IsActivePredicate = isActivePredicate;
                        return result;
                    }
                };
        }
    }

    /// <summary>
    /// A buff generator that overwrites a Float based stat with a specified value
    /// </summary>
    public class OverwritingBuffGenerator_float : CustomBuffGenerator_float
    {
        public OverwritingBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // StatType stays Invalid, so Generator builds the buff from this buff type.
            BuffType = _buffType;
        }

        public OverwritingBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // BuffType stays Invalid, so Generator builds the buff from this stat type.
            StatType = _statType;
        }

        static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            // An Invalid buff type selects the stat-type constructor; any other buff type selects
            // the buff-type constructor.
            return _buffType == EBuffType.Invalid ? new OverwritingBuff_Float(_statType, _durationType, _duration, _interval, _value) : new OverwritingBuff_Float(_buffType, _durationType, _duration, _interval, _value);
        }
    }

    /// <summary>
    /// A buff generator that overwrites an Int based stat with a specified value
    /// </summary>
    public class OverwritingBuffGenerator_int : CustomBuffGenerator_int
    {
        public OverwritingBuffGenerator_int(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // StatType stays Invalid, so Generator builds the buff from this buff type.
            BuffType = _buffType;
        }

        public OverwritingBuffGenerator_int(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // BuffType stays Invalid, so Generator builds the buff from this stat type.
            StatType = _statType;
        }

        static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            // An Invalid buff type selects the stat-type constructor; any other buff type selects
            // the buff-type constructor.
            return _buffType == EBuffType.Invalid ? new OverwritingBuff_Int(_statType, _durationType, _duration, _interval, _value) : new OverwritingBuff_Int(_buffType, _durationType, _duration, _interval, _value);
        }
    }

    /// <summary>
    /// A buff generator that overwrites a Boolean based stat with a specified value
    /// </summary>
    public class OverwritingBuffGenerator_bool : CustomBuffGenerator_bool
    {
        public OverwritingBuffGenerator_bool(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // StatType stays Invalid, so Generator builds the buff from this buff type.
            BuffType = _buffType;
        }

        public OverwritingBuffGenerator_bool(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // BuffType stays Invalid, so Generator builds the buff from this stat type.
            StatType = _statType;
        }

        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, bool _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new OverwritingBuff_Bool(_statType, _durationType, _duration, _interval, _value) : new OverwritingBuff_Bool(_buffType, _durationType, _duration, _interval, _value);
        }
    }

    /// <summary>
    /// A Buff generator that generates (additive) number buffs.
    /// </summary>
    public class AdditiveNumberBuffGenerator_int : CustomBuffGenerator_int
    {
        public AdditiveNumberBuffGenerator_int(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // StatType stays Invalid, so Generator builds the buff from this buff type.
            BuffType = _buffType;
        }

        public AdditiveNumberBuffGenerator_int(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // BuffType stays Invalid, so Generator builds the buff from this stat type.
            StatType = _statType;
        }

        static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            // The int value is passed straight to AdditiveNumberBuff. An Invalid buff type selects
            // the stat-type constructor.
            return _buffType == EBuffType.Invalid ? new AdditiveNumberBuff(_statType, _durationType, _duration, _interval, _value) : new AdditiveNumberBuff(_buffType, _durationType, _duration, _interval, _value);
        }
    }
}
