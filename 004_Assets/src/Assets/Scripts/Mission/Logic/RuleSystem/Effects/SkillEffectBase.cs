/*
 * Base for target effects that carry a skill payload. It stores the payload and clears it on
 * Reset. When the target source is Payload, it takes the target id from the payload. It also
 * offers an untyped Apply that builds temporary buffed stats from the owner's stat collection,
 * runs the typed Apply, and disposes the stats afterwards.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class SkillEffectBase<T, TPayload> : TargetEffectBase<T>, ISkillPayloadCarrier, ISkillEffect
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        protected SkillEffectBase(EEffectType _type, IRule _owner, ETargetSource _targetSource) : base(_type, _owner, _targetSource)
        {
        }
    
        public override void Reset()
        {
            base.Reset();
            Payload = null;
        }

        public IEffectInstance Apply(ISkillsCarrier _entity)
        {
            // The handle is disposed once the typed Apply returns, so it is only valid for the
            // length of that call.
            using (IBuffedStatsCollectionHandle temporaryStats = Owner.StatValueCollection.Apply(_entity))
            {
                return Apply(_entity, temporaryStats);
            }
        }

        public override void ComputeTargetEntityId(IRulesCarrier _rulesCarrier)
        {
            base.ComputeTargetEntityId(_rulesCarrier);
        
            // Only the Payload source is overridden here. Every other source keeps whatever the
            // base computed, and the payload must implement IEntityIdSkillPayload.
            switch (m_targetSource)
            {
                case ETargetSource.Payload:
                    TargetEntityId = Payload.Cast<IEntityIdSkillPayload>().Id;
                    break;
            }
        }

        public ISkillPayload Payload
        {
            get;
            set;
        }

        public TPayload TypedPayload
        {
            // The cast runs on every access and throws InvalidCastException if Payload holds a
            // different type.
            get { return (TPayload) Payload; }
        }

    }
}
