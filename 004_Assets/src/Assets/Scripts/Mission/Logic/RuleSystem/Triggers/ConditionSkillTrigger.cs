/*
 * Skill trigger that is active when the target character's condition state machine is in one of a
 * given set of state values. The single-state constructor wraps its value in an array and forwards
 * to the array constructor. IsActive resolves the target as a Character, requires its state
 * machines to carry a character condition, then asks Helpers.IsInState against the
 * CharacterCondition machine.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class ConditionSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload> where T : Character, ISkillsCarrier, IStateMachinesCarrier where TPayload : ISkillPayload
    {
        /// <summary>
        /// Holds the state values the condition machine is tested against. The array reference
        /// passed in is kept as is, so it is shared with the caller.
        /// </summary>
        private readonly int[] m_stateTypes;

        public ConditionSkillTrigger(IRule _owner,
                                     ETriggerFrequency _frequency,
                                     ETriggerCategoryFlags _categories,
                                     ETargetSource _targetSource,
                                     EStateType _stateType)
            : this(_owner, _frequency, _categories, _targetSource, new[] { (int)_stateType })
        {
        }

        public ConditionSkillTrigger(IRule _owner,
                                     ETriggerFrequency _frequency,
                                     ETriggerCategoryFlags _categories,
                                     ETargetSource _targetSource,
                                     int[] _stateTypes)
            : base(ETriggerType.ConditionState, _owner, _frequency, _categories, _targetSource)
        {
            m_stateTypes = _stateTypes;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var character = TargetEntityId.TryGetEntity<Character>();
            // A target that does not resolve to a Character makes the trigger inactive.
            if (character == null)
            {
                return false;
            }

            // The type check runs first, so characters whose state machines lack a condition
            // carrier are rejected before IsInState is called.
            return character.StateMachines is ICharacterConditionCarrier
                   && Helpers.IsInState(character, EStateMachineType.CharacterCondition, m_stateTypes);
        }
    }
}
