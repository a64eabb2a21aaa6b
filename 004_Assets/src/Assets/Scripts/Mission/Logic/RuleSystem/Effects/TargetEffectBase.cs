/*
 * Base class for effects aimed at one entity. Prepare computes TargetEntityId from the target
 * source: either the rule carrier being prepared or the player entity. Apply returns null here, so
 * subclasses supply the actual instance.
 */
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class TargetEffectBase<T> : EffectBase<T>, ITargetCarrier, ITargetEffect where T : IRulesCarrier
    {
        protected readonly ETargetSource m_targetSource;

        protected TargetEffectBase(EEffectType _type, IRule _owner, ETargetSource _targetSource) : base(_type, _owner)
        {
            m_targetSource = _targetSource;
        }

        public EntityId TargetEntityId { get; set; }

        public virtual void ComputeTargetEntityId(IRulesCarrier _rulesCarrier)
        {
            // Sources other than these two leave TargetEntityId at its previous value. The method
            // is virtual, so subclasses can handle more sources.
            switch (m_targetSource)
            {
                case ETargetSource.RuleOwner:
                    TargetEntityId = _rulesCarrier.Id;
                    break;

                case ETargetSource.Player:
                    TargetEntityId = LogicMain.PlayerEntity.Id;
                    break;
            }
        }

        public override void Prepare(IRulesCarrier _entity)
        {
            base.Prepare(_entity);

            // The target id is only set here. Prepare must therefore run before Apply, which
            // EffectsWrapper.ApplyEffects does for each effect.
            ComputeTargetEntityId(_entity);
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            return null;
        }

        public ETargetSource TargetSource
        {
            get { return m_targetSource; }
        }
    }
}
