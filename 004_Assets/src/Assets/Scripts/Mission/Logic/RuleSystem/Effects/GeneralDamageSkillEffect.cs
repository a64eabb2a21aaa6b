/*
 * Deals a skill's damage from the effect's source character to its target character and can count
 * the hit towards kill tokens. When kill tokens are on, targets already dead or about to die are
 * skipped. After the damage, the token count is told whether the target ended at zero health.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    /// <summary>
    /// Generic damage skill effect
    /// </summary>
    public class GeneralDamageSkillEffect<T, TPayload> : ParticipantCarrierSkillEffectBase<T, TPayload>
        where TPayload : ISkillPayload
        where T : ISkillsCarrier
    {
        private readonly EApplyDamageFlags m_flags;
        private readonly bool m_increaseKillTokens;

        public GeneralDamageSkillEffect(IRule _owner, ETargetSource _targetSource, EApplyDamageFlags _flags, bool _increaseKillTokens)
            : base(EEffectType.GeneralDamage, _owner, _targetSource)
        {
            m_flags = _flags;
            m_increaseKillTokens = _increaseKillTokens;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The base result is passed back unchanged on every path, so the instance the base
            // creates is kept even when the damage is skipped.
            IEffectInstance result = base.Apply(_entity, _stats); 

            var character = (Character)Target;
            // This early exit runs only with kill tokens on; without them, damage is applied even
            // to a target that is dead or about to die.
            if (m_increaseKillTokens && character.GetDeadOrAboutToDie())
            {
                return result;
            }

            // Damage is credited to the effect's Source, which is cast to Character without a
            // check, as the Target is above.
            CombatHelper.ApplySkillDamage(_entity, (Character)Source, character, _stats, m_flags);

            if (m_increaseKillTokens)
            {
                CombatHelper.IncreaseKillTokenCount(character.GetHasZeroHealth());
            }

            return result;
        }
    }
}
