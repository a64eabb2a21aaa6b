/*
 * Turns rule stats into buffs. Each generator class hands its base (CustomBuffGenerator_float or
 * _int) a static Generator delegate, together with the rule-stat types it should read for
 * duration, interval and value. Every generator class has two constructors: one sets BuffType and
 * the other sets StatType. The Generator delegate sends the request to the buff-type or stat-type
 * overload of the buff constructor, depending on whether the buff type it receives is
 * EBuffType.Invalid. BuffHelpers joins each named buff (stun, bleed, fright and the rest) to its
 * rule stats and a factory method. ApplyBuffGenerator runs a generator into a shared static list
 * and adds each result to the target's buff collection.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SolraDor;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Produces MultiplicativeNumberBuff instances from float rule values, passing the value
    /// through unchanged whether or not inversion is requested.
    /// </summary>
    public class MultiplicativeNumberBuffGenerator_float : CustomBuffGenerator_float
    {
        /// <summary>
        /// Use this constructor for a named buff. BuffType is assigned after the base constructor
        /// has already received the Generator delegate.
        /// </summary>
        public MultiplicativeNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        /// <summary>
        /// Use this constructor for a buff that targets a stat directly. BuffType is not assigned
        /// here, so Generator takes the stat-type path only if BuffType reaches it as
        /// EBuffType.Invalid.
        /// </summary>
        public MultiplicativeNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        /// <summary>
        /// _creator and _doInversion are ignored. The stat-type overload takes an extra trailing
        /// argument, which is passed as 0 in both Maximum and Multiplicative stat-type calls in
        /// this file.
        /// </summary>
        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new MultiplicativeNumberBuff(_statType, _durationType, _duration, _interval, _value, 0) : new MultiplicativeNumberBuff(_buffType, _durationType, _duration, _interval, _value);
        }
    }

    /// <summary>
    /// Like the multiplicative generator, but with inversion it turns a value into its complement,
    /// 1 - v. For example, a 0.3 reduction becomes a 0.7 multiplier.
    /// </summary>
    public class InverseMultiplicativeNumberBuffGenerator_float : CustomBuffGenerator_float
    {
        public InverseMultiplicativeNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        public InverseMultiplicativeNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            // The clamp is applied only when inverting, so the complement always lands in [0, 1].
            // For example, 1.4 clamps to 1 and becomes 0, while -0.2 clamps to 0 and becomes 1.
            // Without inversion, 1.4 passes through as 1.4.
            var value = _doInversion ? MathHelper.Clamp(_value, 0f, 1f) : _value;
            // Both branches apply the same inversion rule. They differ only in whether the buff is
            // keyed by buff type or by stat type.
            return _buffType == EBuffType.Invalid ? new MultiplicativeNumberBuff(_statType, _durationType, _duration, _interval, _doInversion ? 1f - value : value, 0) : new MultiplicativeNumberBuff(_buffType, _durationType, _duration, _interval, _doInversion ? 1f - value : value);
        }
    }

    /// <summary>
    /// With inversion, this generator uses the reciprocal instead of the complement. A factor of 2
    /// becomes 0.5, and 0.25 becomes 4.
    /// </summary>
    public class MultInverseMultiplicativeNumberBuffGenerator_float : CustomBuffGenerator_float
    {
        public MultInverseMultiplicativeNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        public MultInverseMultiplicativeNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            // No clamp is applied before the division. Because float division does not throw, a
            // value of 0 yields positive infinity when inverting.
            return _buffType == EBuffType.Invalid ? new MultiplicativeNumberBuff(_statType, _durationType, _duration, _interval, _doInversion ? 1f / _value : _value, 0) : new MultiplicativeNumberBuff(_buffType, _durationType, _duration, _interval, _doInversion ? 1f / _value : _value);
        }
    }

    /// <summary>
    /// This is the integer-valued counterpart of the plain multiplicative generator. The int value
    /// is handed straight to MultiplicativeNumberBuff.
    /// </summary>
    public class MultiplicativeNumberBuffGenerator_int : CustomBuffGenerator_int
    {
        public MultiplicativeNumberBuffGenerator_int(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        public MultiplicativeNumberBuffGenerator_int(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        /// <summary>
        /// _doInversion has no effect for integer values here. The value is passed as-is.
        /// </summary>
        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new MultiplicativeNumberBuff(_statType, _durationType, _duration, _interval, _value, 0) : new MultiplicativeNumberBuff(_buffType, _durationType, _duration, _interval, _value);
        }
    }

    /// <summary>
    /// Produces MaximumNumberBuff instances from float rule values. Inversion is ignored.
    /// </summary>
    public class MaximumNumberBuffGenerator_float : CustomBuffGenerator_float
    {
        public MaximumNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        public MaximumNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        /// <summary>
        /// Unlike the multiplicative generators, both overloads here receive the trailing 0
        /// argument, including the buff-type one.
        /// </summary>
        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new MaximumNumberBuff(_statType, _durationType, _duration, _interval, _value, 0) : new MaximumNumberBuff(_buffType, _durationType, _duration, _interval, _value, 0);
        }
    }

    /// <summary>
    /// This is the integer-valued counterpart of MaximumNumberBuffGenerator_float, with the same
    /// branching on EBuffType.Invalid.
    /// </summary>
    public class MaximumNumberBuffGenerator_int : CustomBuffGenerator_int
    {
        public MaximumNumberBuffGenerator_int(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }
        public MaximumNumberBuffGenerator_int(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            StatType = _statType;
        }

        /// <summary>
        /// The int value is forwarded without any transformation. _doInversion is unused.
        /// </summary>
        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new MaximumNumberBuff(_statType, _durationType, _duration, _interval, _value, 0) : new MaximumNumberBuff(_buffType, _durationType, _duration, _interval, _value, 0);
        }
    }

    /// <summary>
    /// Holds an extension that supplies a fallback list to generators that were called without one.
    /// </summary>
    static class BuffGenerator
    {
        /// <summary>
        /// This list is separate from BuffHelpers.s_BuffList. It is shared by every ForceList
        /// caller in the process.
        /// </summary>
        private static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();

        /// <summary>
        /// When _list is null, the caller's ref variable is pointed at the shared static list, so
        /// anything written afterwards goes into that single shared instance. A non-null list is
        /// left alone.
        /// </summary>
        public static void ForceList(this IBuffGenerator _buffGenerator, ref BBList<IBuff> _list)
        {
            if(_list == null)
            {
                _list = s_BuffList;
            }
        }
    }

    /// <summary>
    /// Factory methods that connect each named buff type to the rule stats it reads. This class
    /// also holds the shared application and cancellation helpers.
    /// </summary>
    public static class BuffHelpers
    {
        /// <summary>
        /// This is the scratch list that ApplyBuffGenerator passes to MakeBuffs. Because every call
        /// shares it, its contents are only meaningful until the next call.
        /// </summary>
        private static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();

        /// <summary>
        /// Duration and value come from the incognito rule stats. No interval stat is read, so the
        /// interval argument goes in as EBuffType.Invalid. The factory ignores the interval anyway.
        /// </summary>
        public static IBuffGenerator MakeIncognitoBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_float(MakeIncognitoBuff, _ruleStats, StatTypes.EStatType.Rule_IncognitoBonusDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Rule_IncognitoBonus);
        }

        /// <summary>
        /// Reads the armour rating factor as the value, and MakeArmoredBuff wraps it in a
        /// multiplicative buff. The stat therefore scales armour rather than adding to it.
        /// </summary>
        public static IBuffGenerator MakeArmoredBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_float(MakeArmoredBuff, _ruleStats, StatTypes.EStatType.Rule_ArmourRatingBonusDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Rule_ArmourRatingFactor);
        }

        /// <summary>
        /// Only a duration stat is read. The value stat is Invalid because MakeSilencingBuff always
        /// passes true, whatever value arrives.
        /// </summary>
        public static IBuffGenerator MakeSilencingBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_bool(MakeSilencingBuff, _ruleStats, StatTypes.EStatType.Rule_SilencedDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid);
        }

        /// <summary>
        /// Only the stun duration is read from rules. MakeStunningBuff supplies a fixed value of
        /// 1.0f.
        /// </summary>
        public static IBuffGenerator MakeStunningBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_int(MakeStunningBuff, _ruleStats, StatTypes.EStatType.Rule_StunDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid);
        }

        /// <summary>
        /// Same shape as the stun generator, but it reads the sweet-music duration instead.
        /// </summary>
        public static IBuffGenerator MakeSweetMusicBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_int(MakeSweetMusicBuff, _ruleStats, StatTypes.EStatType.Rule_SweetMusicDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid);
        }

        /// <summary>
        /// Uses Rule_StunDuration as its duration stat, so it shares the stun's base duration. The
        /// caller's DurationProcessor then adjusts the turn count.
        /// </summary>
        public static IBuffGenerator MakeSmokeBombedBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats, CustomBuffGeneratorBase.TurnCountProcessorDelegate _durationProcessor)
        {
            return new CustomBuffGenerator_int(MakeSmokeBombedBuff, _ruleStats, StatTypes.EStatType.Rule_StunDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid) { DurationProcessor = _durationProcessor };
        }

        /// <summary>
        /// Reads bleed duration, interval and amount. _bleedAmountStatType lets callers read a
        /// different amount stat. The caller-supplied processors can adjust the value and the turn
        /// count.
        /// </summary>
        public static IBuffGenerator MakeBleedingBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats, CustomBuffGeneratorBase.ValueProcessorDelegate _valueProcessor, CustomBuffGeneratorBase.TurnCountProcessorDelegate _durationProcessor, StatTypes.EStatType _bleedAmountStatType = StatTypes.EStatType.Rule_BleedAmount)
        {
            return new CustomBuffGenerator_float(MakeBleedingBuff, _ruleStats, StatTypes.EStatType.Rule_BleedDuration, StatTypes.EStatType.Rule_BleedInterval, _bleedAmountStatType) { ValueProcessor = _valueProcessor, DurationProcessor = _durationProcessor };
        }

        /// <summary>
        /// Same as the bleeding generator, except the value comes from Rule_BleedAmountRelative and
        /// produces a BleedingRelative buff.
        /// </summary>
        public static IBuffGenerator MakeBleedingRelativeBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats, CustomBuffGeneratorBase.ValueProcessorDelegate _valueProcessor, CustomBuffGeneratorBase.TurnCountProcessorDelegate _durationProcessor)
        {
            return new CustomBuffGenerator_float(MakeBleedingRelativeBuff, _ruleStats, StatTypes.EStatType.Rule_BleedDuration, StatTypes.EStatType.Rule_BleedInterval, StatTypes.EStatType.Rule_BleedAmountRelative) { ValueProcessor = _valueProcessor, DurationProcessor = _durationProcessor };
        }

        /// <summary>
        /// Creates a Dazed maximum buff. It reads the frightened duration and the frightened
        /// attack-delay factor, so Dazed and Frightened take their base numbers from the same rule
        /// stats.
        /// </summary>
        public static IBuffGenerator MakeDazedBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats, CustomBuffGeneratorBase.TurnCountProcessorDelegate _durationProcessor)
        {
            return new MaximumNumberBuffGenerator_float(EBuffType.Dazed, _ruleStats, StatTypes.EStatType.Rule_FrightenedDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Rule_FrightenedAttackDelayFactor) { DurationProcessor = _durationProcessor };
        }

        /// <summary>
        /// Combines two maximum-buff generators that share the frightened duration stat. The first
        /// creates the Frightened buff type from the attack-delay factor. The second targets the
        /// Enemy_FearsomeFactor stat directly, using the frightened fearsome factor.
        /// </summary>
        public static IBuffGenerator MakeFrightenedBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            var generators = new IBuffGenerator[]
            {
                new MaximumNumberBuffGenerator_float(EBuffType.Frightened, _ruleStats, StatTypes.EStatType.Rule_FrightenedDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Rule_FrightenedAttackDelayFactor),
                new MaximumNumberBuffGenerator_float(StatTypes.EStatType.Enemy_FearsomeFactor, _ruleStats, StatTypes.EStatType.Rule_FrightenedDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Rule_FrightenedFearsomeFactor)
            };
            // WrappingBuffGenerator receives both generators so that one generator request covers
            // both of them.
            return new WrappingBuffGenerator(generators);
        }

        /// <summary>
        /// Only the confused duration is read from rules. MakeConfusedBuff supplies a fixed value
        /// of 1.0f.
        /// </summary>
        public static IBuffGenerator MakeConfusedBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats)
        {
            return new CustomBuffGenerator_int(MakeConfusedBuff, _ruleStats, StatTypes.EStatType.Rule_ConfusedDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid);
        }

        /// <summary>
        /// Overload with a fixed duration. Every rule-stat type is Invalid and _useSuperStats is
        /// false, so the turn count is the Duration set by the initializer rather than a rule stat.
        /// </summary>
        public static IBuffGenerator MakeConfusedBuffGenerator(BuffedReadonlyStatValueCollection _ruleStats, int _duration)
        {
            return new CustomBuffGenerator_int(MakeConfusedBuff, _ruleStats, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid, false) { Duration = _duration };
        }

        /// <summary>
        /// The target must also implement IEntity. The direct cast throws InvalidCastException if
        /// it does not.
        /// </summary>
        public static void ApplyBuffGenerator(IBuffGenerator _generator, IEntity _creator, IBuffsCarrier _target)
        {
            // Writes into the class-wide s_BuffList instead of a fresh list. Every entry in that
            // list is then added to the target.
            _generator.MakeBuffs(s_BuffList, _creator, (IEntity)_target);

            for (var i = 0; i < s_BuffList.Count; ++i)
            {
                _target.Buffs.AddBuff(s_BuffList[i]);
            }
        }

        /// <summary>
        /// Buffs whose Type is EBuffType.Invalid (the stat-keyed ones) are never cancelled by this
        /// check. The &amp;&amp; short-circuits, so their Definition is not read at all.
        /// </summary>
        public static bool CancelBuffOnEnterCombat(IBuff _buff)
        {
            return _buff.Type != EBuffType.Invalid && _buff.Definition.CancelOnEnterCombat;
        }

        /// <summary>
        /// Uses the same rule as the enter-combat check: only typed buffs whose definition flags
        /// cancellation on death return true.
        /// </summary>
        public static bool CancelBuffOnDeath(IBuff _buff)
        {
            return _buff.Type != EBuffType.Invalid && _buff.Definition.CancelOnDeath;
        }

        #region Private statics

        /// <summary>
        /// Uses only the duration and value. The buff type is fixed as Incognito, and the effect is
        /// additive.
        /// </summary>
        private static BuffBase MakeIncognitoBuff(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.Incognito, _duration, _value);
        }

        /// <summary>
        /// Produces a multiplicative Armored buff from the duration and the armour factor. The
        /// incoming buff type, stat type and interval are ignored.
        /// </summary>
        private static BuffBase MakeArmoredBuff(IEntity creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return new MultiplicativeNumberBuff(EBuffType.Armored, _duration, _value);
        }

        /// <summary>
        /// The value parameter is ignored. Silenced is always set to true for the given duration.
        /// </summary>
        private static BuffBase MakeSilencingBuff(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, bool _value, bool _doInversion)
        {
            return new BooleanOrBuff(EBuffType.Silenced, _duration, true);
        }

        /// <summary>
        /// The value is fixed at 1.0f. The rule value is not read, since the generator's value stat
        /// is Invalid.
        /// </summary>
        private static BuffBase MakeStunningBuff(IEntity creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.Stunned, _duration, 1.0f);
        }

        /// <summary>
        /// Uses the same fixed 1.0f additive pattern as stun, applied to SweetMusic.
        /// </summary>
        private static BuffBase MakeSweetMusicBuff(IEntity creator, EBuffType _bufftype, StatTypes.EStatType _stattype, EBuffDurationType _durationtype, int _duration, int _interval, int _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.SweetMusic, _duration, 1.0f);
        }

        /// <summary>
        /// The duration arrives already passed through the caller's DurationProcessor. The value is
        /// fixed at 1.0f.
        /// </summary>
        private static BuffBase MakeSmokeBombedBuff(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.SmokeBombed, _duration, 1.0f);
        }

        /// <summary>
        /// Unlike the other factories, this one forces EBuffDurationType.Finite and forwards the
        /// interval, so the bleed amount is tied to that interval.
        /// </summary>
        private static BuffBase MakeBleedingBuff(IEntity creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.Bleeding, EBuffDurationType.Finite, _duration, _interval, _value);
        }

        /// <summary>
        /// Uses the same finite, interval-driven construction as Bleeding, but produces the
        /// BleedingRelative type with the relative amount.
        /// </summary>
        private static BuffBase MakeBleedingRelativeBuff(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.BleedingRelative, EBuffDurationType.Finite, _duration, _interval, _value);
        }

        /// <summary>
        /// Serves both MakeConfusedBuffGenerator overloads. The duration comes from either the rule
        /// stat or the fixed Duration.
        /// </summary>
        private static BuffBase MakeConfusedBuff(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return new AdditiveNumberBuff(EBuffType.Confused, _duration, 1.0f);
        }
        #endregion
    }

}
