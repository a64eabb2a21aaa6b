/*
 * Makes a skill trigger that tests a state machine on the target. After the base checks resolve
 * the target, the target is asked IsInState with a machine type and a state array fixed at
 * construction. Subclasses choose their trigger type through the protected constructor.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class StateMachineStateSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IStateMachinesCarrier
        where TPayload : ISkillPayload
    {
        #region Properties (2) 

        public EStateMachineType StateMachineType { get; private set; }

        public int[] StateTypes { get; private set; }

        #endregion Properties 

        #region Constructors (3) 

        /// <summary>
        /// Lets subclasses such as ProfileStateSkillTrigger register under their own trigger type
        /// while reusing the state test.
        /// </summary>
        protected StateMachineStateSkillTrigger(ETriggerType _triggerType, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, EStateMachineType _stateMachineType, int[] _stateTypes)
            : base(_triggerType, _owner, _frequency, _categories, _targetSource)
        {
            StateMachineType = _stateMachineType;
            // The array is stored by reference, so later changes the caller makes to it alter what
            // the trigger tests.
            StateTypes = _stateTypes;
        }

        public StateMachineStateSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, EStateMachineType _stateMachineType, int[] _stateTypes)
            : this(ETriggerType.StateMachineState, _owner, _frequency, _categories, _targetSource, _stateMachineType, _stateTypes)
        {
        }

        /// <summary>
        /// The single state is cast to int and wrapped in a one-element array.
        /// </summary>
        public StateMachineStateSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, EStateMachineType _stateMachineType, EStateType _stateType)
            : this(_owner, _frequency, _categories, _targetSource, _stateMachineType, new[] { (int)_stateType })
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // GetEntity is reached only after the base checks pass, so TargetEntityId has already
            // been computed for this check.
            return TargetEntityId.GetEntity<IStateMachinesCarrier>().IsInState(StateMachineType, StateTypes);
        }
        #endregion Methods 
    }
}
