/*
 * Numeric buffs that change a stat's Number by a stored magnitude. AdditiveNumberBuff adds the
 * magnitude, while MultiplicativeNumberBuff scales only the part of the value passed in as the
 * payload. Both clamp infinite results to the finite float range before writing back, and their
 * different Priority values keep them apart when buffs are sorted. The public constructors fill in
 * defaults for duration type, interval and delay, and each class has a private constructor taking
 * both buff and stat type for Clone.
 */
using static Assets.Scripts.Mission.Definitions.BuffData;
using Assets.Scripts.Mission.UI.LogicInterface;
using System;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Adds only a magnitude to BuffBase; the constructors taking only a buff type get their stat
    /// type from the buff definition.
    /// </summary>
    public abstract class NumberBuff : BuffBase, INumberBuff
    {
        private readonly float m_magnitude;

        protected NumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _turnStartDelay)
        {
            m_magnitude = _magnitude;
        }

        protected NumberBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _turnStartDelay)
        {
            m_magnitude = _magnitude;
        }

        protected NumberBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _turnStartDelay)
        {
            m_magnitude = _magnitude;
        }

        public float Magnitude { get { return m_magnitude; } }
    }

    public class AdditiveNumberBuff : NumberBuff, IAdditiveNumberBuff
    {
        /// <summary>
        /// Finite with interval 0, so Apply can compute on every call from the creation turn until
        /// the duration runs out.
        /// </summary>
        public AdditiveNumberBuff(EBuffType _buffType, int _turnDuration, float _magnitude) :
            this(_buffType, EBuffDurationType.Finite, _turnDuration, _magnitude)
        {
        }

        /// <summary>
        /// Infinite, so the duration of 0 is never checked by IsRunning.
        /// </summary>
        public AdditiveNumberBuff(EBuffType _buffType, float _magnitude) : 
            this(_buffType, EBuffDurationType.Infinite, 0, _magnitude)
        {
        }

        public AdditiveNumberBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, float _magnitude) :
            this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, _magnitude)
        {
        }

        public AdditiveNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, float _magnitude) :
            this(_buffType, _durationType, _turnDuration, 0, _magnitude)
        {
        }

        public AdditiveNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _magnitude)
        {
        }

        public AdditiveNumberBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _magnitude)
        {
        }

        /// <summary>
        /// Stat-only infinite buff with no interval; its Type is EBuffType.Invalid.
        /// </summary>
        public AdditiveNumberBuff(StatTypes.EStatType _statType, float _magnitude) :
            this(_statType, EBuffDurationType.Infinite, 0, 0, _magnitude)
        {
        }

        /// <summary>
        /// Used by Clone, which passes both types so the stat type is copied rather than looked up.
        /// No additive constructor takes a start delay, so dropping it here loses nothing.
        /// </summary>
        private AdditiveNumberBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _magnitude)
        {
        }

        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            float result = _source.Number + Magnitude;
            // A sum that overflows to infinity is clamped to the largest or most negative finite
            // float; NaN matches neither check and is written unchanged.
            if (Single.IsPositiveInfinity(result))
            {
                result = Single.MaxValue;
            }
            else if (Single.IsNegativeInfinity(result))
            {
                result = Single.MinValue;
            }
            _source.Number = result;
        }

        /// <summary>
        /// The order relative to the multiplicative and overwriting kinds comes from
        /// LogicConstants.BuffPriorities.
        /// </summary>
        public override int Priority { get { return (int)LogicConstants.BuffPriorities.NumberAdditive; } }

        public override object Clone()
        {
            return new AdditiveNumberBuff(Type, StatType, DurationType, TurnDuration, TurnInterval, Magnitude) { IsActivePredicate = IsActivePredicate };
        }
    }

    public class MultiplicativeNumberBuff : NumberBuff, IMultiplicativeNumberBuff
    {
        public MultiplicativeNumberBuff(EBuffType _buffType, int _turnDuration, float _magnitude) : 
            this(_buffType, EBuffDurationType.Finite, _turnDuration, _magnitude)
        {
        }

        public MultiplicativeNumberBuff(EBuffType _buffType, float _magnitude) : 
            this(_buffType, EBuffDurationType.Infinite, 0, _magnitude)
        {
        }

        public MultiplicativeNumberBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, float _magnitude) :
            this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, _magnitude)
        {
        }

        public MultiplicativeNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, float _magnitude) :
            this(_buffType, _durationType, _turnDuration, 0, _magnitude)
        {
        }

        public MultiplicativeNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _magnitude)
        {
        }

        /// <summary>
        /// Only the multiplicative constructors expose a start delay, which pushes StartTurn back
        /// by that many turns.
        /// </summary>
        public MultiplicativeNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        public MultiplicativeNumberBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        /// <summary>
        /// Stat-only infinite buff with no interval and no delay.
        /// </summary>
        public MultiplicativeNumberBuff(StatTypes.EStatType _statType, float _magnitude) :
            this(_statType, EBuffDurationType.Infinite, 0, 0, _magnitude, 0)
        {
        }

        private MultiplicativeNumberBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            // Replaces the payload share of the value with that share times Magnitude, which
            // equals Number + _payload * (Magnitude - 1). Example: Number 150, payload 100 and
            // Magnitude 1.5 give 150 - 100 + 150 = 200, so only the payload part is scaled and
            // earlier additions keep their size.
            float result = _source.Number - _payload + _payload * Magnitude;
            // Same clamping as the additive case; NaN is passed through unchanged.
            if (Single.IsPositiveInfinity(result))
            {
                result = Single.MaxValue;
            }
            else if (Single.IsNegativeInfinity(result))
            {
                result = Single.MinValue;
            }
            _source.Number = result;
        }

        /// <summary>
        /// Its priority constant, compared with the additive and overwriting ones in
        /// LogicConstants, sets where these buffs fall among buffs of the same stat type.
        /// </summary>
        public override int Priority { get { return (int)LogicConstants.BuffPriorities.NumberMultiplicative; } }

        /// <summary>
        /// Unlike the additive Clone, this one passes TurnStartDelay, so a delayed buff keeps its
        /// delay; the private constructor also copies the stat type instead of reading it from the
        /// definition.
        /// </summary>
        public override object Clone()
        {
            // The clone starts at the current turn plus the interval and the start delay.
            return new MultiplicativeNumberBuff(Type, StatType, DurationType, TurnDuration, TurnInterval, Magnitude, TurnStartDelay) { IsActivePredicate = IsActivePredicate };
        }
    }
}
