/*
 * Adds a skill payload to the animator-listening effect: Reset clears it, TypedPayload casts it,
 * and Apply(ISkillsCarrier) applies the effect with a stats handle built from the owner's stat
 * collection for that entity.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class AnimatorListeningSkillEffectBase<T, TPayload> : AnimatorListeningEffectBase<T>, ISkillPayloadCarrier
		where T : ISkillsCarrier
		where TPayload : ISkillPayload
    {
        protected AnimatorListeningSkillEffectBase(EEffectType _type, IRule _owner, ETargetSource _targetSource, AnimatorEventType _eventType, AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash)
            : base(_type, _owner, _targetSource, _eventType, _layer, _animHash)
        {
        }

        public override void Reset()
        {
            base.Reset();
            Payload = null;
        }

        public IEffectInstance Apply(ISkillsCarrier _entity)
        {
            // The entity must also be an ISuperBuffsStatsCarrier or the cast throws. The handle is
            // disposed once the inner Apply returns.
            using (IBuffedStatsCollectionHandle handle = Owner.StatValueCollection.Apply((ISuperBuffsStatsCarrier)_entity))
            {
                return Apply((IRulesCarrier)_entity, handle);
            }
        }

        public ISkillPayload Payload { get; set; }

        public TPayload TypedPayload { get { return (TPayload)Payload; } }
    }
}
