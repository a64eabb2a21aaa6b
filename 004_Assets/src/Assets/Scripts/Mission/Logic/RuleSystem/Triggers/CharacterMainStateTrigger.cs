/*
 * Skill trigger that is active when the target character's main state machine is in one of a set
 * of state values. The set comes from an explicit list, from a single state, or from the category
 * flags, where each set category maps to a player main state. IsActive resolves the target, picks
 * its main state machine type and asks Helpers.IsInState against that set.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class CharacterMainStateTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload> where T : Character, ISkillsCarrier, IStateMachinesCarrier where TPayload : ISkillPayload
    {
        public int[] StateTypes { get; private set; }

        public CharacterMainStateTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, params int[] _stateTypes)
            : base(ETriggerType.MainStateMachineState, _owner, _frequency, _categories, _targetSource)
        {
            StateTypes = _stateTypes;
        }

        /// <summary>
        /// Derives StateTypes from the categories, in category index order. A category adds its
        /// state only if its flag is fully set in _categories and it maps to a non-default player
        /// main state.
        /// </summary>
        public CharacterMainStateTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource)
            : base(ETriggerType.MainStateMachineState, _owner, _frequency, _categories, _targetSource)
        {
            var states = new BBList<int>();
            for (int index = 0; index < (int)ETriggerCategory.Count; ++index)
            {
                ETriggerCategoryFlags categoryFlag = RulesHelper.ToFlags((ETriggerCategory)index);
                // For example, if _categories holds InCombat and Roaming, only those two indices
                // pass. A category that maps to the default EStateType adds nothing, so the array
                // can end up empty.
                if ((_categories & categoryFlag) != categoryFlag)
                {
                    continue;
                }

                EStateType playerMainState = RulesHelper.ToPlayerMainState(categoryFlag);
                if (playerMainState != default(EStateType))
                {
                    states.Add((int)playerMainState);
                }
            }
            StateTypes = states.ToArray();
        }

        /// <summary>
        /// Wraps the single state in a one-element array and reuses the params constructor.
        /// </summary>
        public CharacterMainStateTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, EStateType _stateType)
            : this(_owner, _frequency, _categories, _targetSource, new[] { (int)_stateType })
        {
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats) 
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var entity = TargetEntityId.GetEntity<Character>();
            // A target that does not resolve to a Character makes the trigger inactive.
            if (entity == null)
            {
                return false;
            }

            EStateMachineType stateMachineType = CharacterHelper.GetMainStateMachineType(entity);
            // Invalid means this character has no main state machine type, so the trigger is
            // inactive instead of querying a state.
            if (stateMachineType == EStateMachineType.Invalid)
            {
                return false;
            }

            return Helpers.IsInState(entity, stateMachineType, StateTypes);
        }
    }
}
