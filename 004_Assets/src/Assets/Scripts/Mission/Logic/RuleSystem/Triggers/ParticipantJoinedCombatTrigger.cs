/*
 * Fires on the turn right after a participant joined the active combat, on top of the base
 * frequency and category checks.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class ParticipantJoinedCombatTrigger<T> : CategoryTriggerBase<T> where T : IRulesCarrier
    {
        #region Constructors (1) 

        public ParticipantJoinedCombatTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.CombatParticipantJoined, _owner, _frequency, _categoryFlags)
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // CombatController.IsActive is tested first, so Instance is read only during combat. A
            // join on turn 7 makes the trigger pass on turn 8 only.
            return base.IsActive(_entity, _stats)
                && CombatController.IsActive
                && LogicMain.CurrentTurn == CombatController.Instance.LastParticipantJoinedTurn + 1;
        }
        #endregion Methods 
    }
}
