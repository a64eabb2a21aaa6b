/*
 * Passes when a given rule type was last applied to the target on the previous turn. Frequency is
 * fixed to Turnwise, so the trigger can only pass while LogicMain is in a turn update.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class RuleAppliedTrigger<T> : TargetTriggerBase<T> where T : IRulesCarrier
    {
        private readonly Utilities.Enum<RuleTypes> m_RuleType;

        #region Constructors (1) 

        public RuleAppliedTrigger(IRule _owner, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, Utilities.Enum<RuleTypes> _ruleType)
            : base(ETriggerType.RuleApplied, _owner, _targetSource)
        {
            Frequency = ETriggerFrequency.Turnwise;
            Categories = _categoryFlags;
            m_RuleType = _ruleType;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // With CurrentTurn at 10, a last application on turn 9 passes, while one on turn 10 or
            // turn 8 fails.
            return base.IsActive(_entity, _stats)
                && TargetEntityId.GetEntity<IRulesCarrier>().Rules.GetLastApplicationTurn(m_RuleType) == LogicMain.CurrentTurn - 1;
        }
        #endregion Methods 
    }
}
