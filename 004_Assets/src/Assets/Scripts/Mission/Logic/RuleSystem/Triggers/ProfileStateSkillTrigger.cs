/*
 * Specialises the state machine trigger to the player profile state machine and registers it under
 * the ProfileStateMachineState trigger type. The entity must also carry a player profile.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class ProfileStateSkillTrigger<T, TPayload> : StateMachineStateSkillTrigger<T, TPayload>
        where T : ISkillsCarrier, IPlayerProfileCarrierEntity
        where TPayload : ISkillPayload
    {
        #region Constructors (2) 

        public ProfileStateSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int[] _stateTypes)
            : base(ETriggerType.ProfileStateMachineState, _owner, _frequency, _categories, _targetSource, EStateMachineType.PlayerProfile, _stateTypes)
        {
        }

        /// <summary>
        /// Convenience overload for a single state: the state is cast to int and wrapped in a
        /// one-element array, so it behaves like passing that array to the other constructor.
        /// </summary>
        public ProfileStateSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, EStateType _stateType)
            : this(_owner, _frequency, _categories, _targetSource, new[] { (int)_stateType })
        {
        }

        #endregion Constructors 
    }
}
