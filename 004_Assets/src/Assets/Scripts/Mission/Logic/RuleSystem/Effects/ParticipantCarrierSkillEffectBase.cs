/*
 * Base for effects that act between two combat participants. After the base Apply runs, it records
 * a source entity id that is the counterpart of the target, based on the target source. It then
 * exposes both entities and their CombatParticipant objects.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class ParticipantCarrierSkillEffectBase<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        protected ParticipantCarrierSkillEffectBase(EEffectType _effectType, IRule _owner,
            ETargetSource _targetSource) : base(_effectType, _owner, _targetSource)
        {
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            var result = base.Apply(_entity, _stats);

            // With Payload, the target is the payload id, so the applying entity becomes the
            // source. With RuleOwner, the payload id becomes the source. Any other target source
            // leaves SourceEntityId at its previous value.
            switch (m_targetSource)
            {
                case ETargetSource.Payload:
                    SourceEntityId = _entity.Id;
                    break;
                case ETargetSource.RuleOwner:
                    // In this case the payload has to implement IEntityIdSkillPayload.
                    SourceEntityId = Payload.Cast<IEntityIdSkillPayload>().Id;
                    break;
            }
            
            return result;
        }

        public EntityId SourceEntityId { get; set; }

        public IParticipantCarrier Source
        {
            // TryGetEntity is used here, so the source may be absent. Target, by contrast, uses
            // GetEntity.
            get { return SourceEntityId.TryGetEntity<IParticipantCarrier>(); }
        }

        public IParticipantCarrier Target
        {
            get { return TargetEntityId.GetEntity<IParticipantCarrier>(); }
        }

        public CombatParticipant SourceParticipant
        {
            // Returns null when the source entity cannot be resolved. TargetParticipant has no
            // such guard.
            get { return Source != null ? Source.CombatParticipantProxy.CombatParticipant : null; }
        }

        public CombatParticipant TargetParticipant
        {
            get { return Target.CombatParticipantProxy.CombatParticipant; }
        }
    }
}
