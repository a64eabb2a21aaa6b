/*
 * An effects wrapper that carries a skill payload. Just before the base class prepares each
 * effect, it hands the payload to every effect implementing ISkillEffect; other effects are
 * prepared without it. The public constructors leave Payload unset until a caller assigns it.
 * Clone passes the current payload, predicate, entity and stat collection to a new wrapper over
 * the same effects list reference.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SolraDor.Helpers;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class SkillEffectsWrapper : EffectsWrapper
    {
        public SkillEffectsWrapper( BBList<IEffect> _effects ) : base( _effects )
        {
        }

        public SkillEffectsWrapper( BBList<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _predicate ) : base( _effects, _predicate )
        {
        }

        protected SkillEffectsWrapper(BBList<IEffect> _effects, ISkillPayload _payload, Predicate<IEffect, IRulesCarrier> _predicate, IRulesCarrier _entity, BuffedReadonlyStatValueCollection _statValueCollection)
            : base( _effects, _predicate, _entity, _statValueCollection )
        {
            Payload = _payload;
        }

        protected override void PrepareEffect(IEffect _effect)
        {
            var skillEffect = _effect as ISkillEffect;
            if (skillEffect != null)
                skillEffect.Payload = Payload;

            // The payload is assigned first so the base preparation already sees it.
            base.PrepareEffect( _effect );
        }

        public ISkillPayload Payload { get; set; }

        public override object Clone()
        {
            return new SkillEffectsWrapper( m_Effects, Payload, m_EffectsPredicate, Entity, StatValueCollection );
        }
    }
}
