using Assets.Scripts.Mission.UI.LogicInterface;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.SharedStatTypes;
using System;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Instead of multiplying a value, a MinimumNumberBuff will specify a minimum one. What that means is that the buffed value will become the minimum between <c>Magnitude</c> and the source value
    /// </summary>
    public class MinimumNumberBuff : NumberBuff
    {
        /// <summary>
        /// Instantiates a MinimumNumberBuff for a finite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_magnitude"></param>
        public MinimumNumberBuff(EBuffType _buffType, int _turnDuration, float _magnitude)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _magnitude)
        {
        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for an infinite duration
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_magnitude"></param>
        public MinimumNumberBuff(EBuffType _buffType, float _magnitude)
            : this(_buffType, EBuffDurationType.Infinite, 0, _magnitude)
        {
        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for a finite duration AND interval
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_magnitude"></param>
        public MinimumNumberBuff(EBuffType _buffType, int _turnDuration, int _turnInterval, float _magnitude)
            : this(_buffType, EBuffDurationType.Finite, _turnDuration, _turnInterval, _magnitude)
        {

        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for specific durations
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_magnitude"></param>
        public MinimumNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, float _magnitude)
            : this(_buffType, _durationType, _turnDuration, 0, _magnitude)
        {
        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for specific durations, with optional delay
        /// </summary>
        /// <param name="_buffType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_magnitude"></param>
        /// <param name="_turnStartDelay"></param>
        public MinimumNumberBuff(EBuffType _buffType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_buffType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for specific durations, with optional delay
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_durationType"></param>
        /// <param name="_turnDuration"></param>
        /// <param name="_turnInterval"></param>
        /// <param name="_magnitude"></param>
        /// <param name="_turnStartDelay"></param>
        public MinimumNumberBuff(StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay = 0)
            : base(_statType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        /// <summary>
        /// Instantiates a MinimumNumberBuff for an infinite duration
        /// </summary>
        /// <param name="_statType"></param>
        /// <param name="_magnitude"></param>
        public MinimumNumberBuff(StatTypes.EStatType _statType, float _magnitude)
            : this(_statType, EBuffDurationType.Infinite, 0, 0, _magnitude)
        {
        }

        /// <summary>
        /// Only Clone calls this. It is the one constructor taking both buff type and stat type, so
        /// a copy keeps whichever of the two the original was built with.
        /// </summary>
        private MinimumNumberBuff(EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _turnDuration, int _turnInterval, float _magnitude, int _turnStartDelay)
            : base(_buffType, _statType, _durationType, _turnDuration, _turnInterval, _magnitude, _turnStartDelay)
        {
        }

        public override void Compute(IStatValueWrapper _source, float _payload)
        {
            // Acts as a ceiling: the stat ends no higher than Magnitude. With Magnitude 5, a
            // source of 8 becomes 5 and a source of 3 stays 3.
            _source.Number = Math.Min(_source.Number, Magnitude);
        }

        /// <summary>
        /// Shares priority 1 with MaximumNumberBuff. The boolean buffs use 5 and 6.
        /// </summary>
        public override int Priority
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The copy gets the same type, stat, duration type, duration, interval, start delay and
        /// magnitude. It also gets the same predicate reference, so the original and the copy
        /// answer to one activity test.
        /// </summary>
        public override object Clone()
        {
            MinimumNumberBuff result = new MinimumNumberBuff(Type, StatType, DurationType, TurnDuration, TurnInterval, Magnitude, TurnStartDelay)
            {
                IsActivePredicate = IsActivePredicate
            };

            return result;
        }
    }
}
