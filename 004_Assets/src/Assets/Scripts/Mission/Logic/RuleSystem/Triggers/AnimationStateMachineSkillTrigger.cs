/*
 * Trigger that is active when the target entity's animation controller currently runs a given
 * state machine on a given layer. After the base category and skill checks pass, each evaluation
 * resolves the target id to its game object entity. It then compares the current state machine on
 * Layer with StateMachineHash.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class AnimationStateMachineSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public AnimationStateMachineSkillTrigger( IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, AnimatorStateMachineStatic.StateMachineHashValue _stateMachineHash, AnimationTaskManager.ELayer _layer )
            : base( ETriggerType.AnimationStateMachine, _owner, _frequency, _categoryFlags, _targetSource )
        {
            StateMachineHash = _stateMachineHash;
            Layer = _layer;
        }

        public AnimatorStateMachineStatic.StateMachineHashValue StateMachineHash { get; private set; }
        public AnimationTaskManager.ELayer Layer { get; private set; }

        protected override bool IsActive( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            // Returning early here means the target is only resolved once the base checks succeed.
            if ( !base.IsActive( _entity, _stats ) )
                return false;

            return TargetEntityId.GetEntity< IGameObjectEntity >().UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachine( Layer ).CompareNameHash( StateMachineHash );
        }
    }
}
