/*
 * Builds additive number buffs from rule stats. Each constructor passes the shared static
 * Generator to the base generator, along with the stat types for duration, interval and value. One
 * constructor targets a buff type and the other targets a stat type.
 */
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public class AdditiveNumberBuffGenerator_float : CustomBuffGenerator_float
    {
        public AdditiveNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // Targets the buff by buff type, which Generator uses whenever it is not Invalid.
            BuffType = _buffType;
        }


        public AdditiveNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            // Targets the buff by stat type, which Generator passes on only when the buff type is
            // Invalid.
            StatType = _statType;
        }


        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
        {
            // An Invalid buff type selects the stat-type AdditiveNumberBuff constructor. Any other
            // buff type is passed directly and the stat type is dropped.
            return _buffType == EBuffType.Invalid ? (BuffBase)new AdditiveNumberBuff(_statType, _durationType, _duration, _interval, _value) : new AdditiveNumberBuff(_buffType, _durationType, _duration, _interval, _value);
        }
    }
}
