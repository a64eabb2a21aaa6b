/*
 * Extends SkillEffectsWrapper so that, during preparation, every wrapped effect implementing
 * IMultipleTargetsEffect receives a copy of this wrapper's TargetEntitiyIds. The copy is made
 * after the normal Prepare call.
 */
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Core;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class MultipleTargetsSkillEffectsWrapper : SkillEffectsWrapper
    {
        private readonly BBList<EntityId> m_TargetEntitiyIds = new BBList<EntityId>();

        public MultipleTargetsSkillEffectsWrapper(BBList<IEffect> _effects) : base(_effects)
        {
        }

        public MultipleTargetsSkillEffectsWrapper(BBList<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _predicate) : base(_effects, _predicate)
        {
        }

        protected MultipleTargetsSkillEffectsWrapper(BBList<IEffect> _effects, ISkillPayload _payload, Predicate<IEffect, IRulesCarrier> _predicate,
                                                     IRulesCarrier _entity, BuffedReadonlyStatValueCollection _statValueCollection)
            : base(_effects, _payload, _predicate, _entity, _statValueCollection)
        {
        }

        protected override void PrepareEffect(IEffect _effect)
        {
            base.PrepareEffect(_effect);

            var multipleTargetsEffect = _effect as IMultipleTargetsEffect;
            if (multipleTargetsEffect != null)
            {
                // The effect's list is replaced, not appended to. The ids are copied, so the
                // effect holds its own list, separate from this wrapper's.
                multipleTargetsEffect.TargetEntityIds.ClearIfNotEmpty();
                multipleTargetsEffect.TargetEntityIds.AddRange(TargetEntitiyIds);
            }
        }

        /// <summary>
        /// Callers fill this list before ApplyEffects. It is read once per effect during
        /// preparation.
        /// </summary>
        public BBList<EntityId> TargetEntitiyIds
        {
            get { return m_TargetEntitiyIds; }
        }
    }
}
