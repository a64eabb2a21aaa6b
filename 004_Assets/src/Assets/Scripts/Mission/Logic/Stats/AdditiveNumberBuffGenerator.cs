using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Makes additive number buffs of an int amount; duration, interval and amount come from the
    /// rule stats, or from Duration, Interval and Value where the rule stat is Invalid.
    /// </summary>
    public class AdditiveNumberBuffGenerator<T> : CustomBuffGenerator_int where T : struct
    {
        public AdditiveNumberBuffGenerator(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true)
            : base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
        {
            BuffType = _buffType;
        }

        private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
        {
            return _buffType == EBuffType.Invalid ? new AdditiveNumberBuff(_statType, _durationType, _duration, _interval, _value) : new AdditiveNumberBuff(_buffType, _durationType, _duration, _interval, _value);
        }
    }
}
