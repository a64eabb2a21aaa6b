/*
 * Deals weapon damage. After the base Apply, it passes the combat characters behind the Source and
 * Target participant proxies to CombatHelper.ApplyWeaponDamage with the flags given at
 * construction (None by default), and returns the base result.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class WeaponDamageSkillEffect<T, TPayload> : ParticipantCarrierSkillEffectBase<T, TPayload>
        where T : ISkillsCarrier, IParticipantCarrier
        where TPayload : ISkillPayload
    {
        private readonly EApplyDamageFlags m_flags;

        public WeaponDamageSkillEffect(IRule _owner, ETargetSource _targetSource, EApplyDamageFlags _flags = EApplyDamageFlags.None)
            : base(EEffectType.WeaponDamage, _owner, _targetSource)
        {
            m_flags = _flags;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance result = base.Apply(_entity, _stats);

            CombatHelper.ApplyWeaponDamage(Source.CombatParticipantProxy.Character, Target.CombatParticipantProxy.Character, m_flags);

            return result;
        }
    }
}
