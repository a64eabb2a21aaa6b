/*
 * Skill effect that ends an active combat for an assassin as if nothing had happened, using the
 * configured exit mode. The predicate set in the constructor admits it only while the combat
 * controller is active; applying it clears the upper-body action on the animator before the combat
 * is ended.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Helpers;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Combat;
using UnityEngine;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class ExitCombatSkillEffect<T> : SkillEffectBase<T, EntityIdSkillPayload>
        where T : AssassinCharacter
    {
        private readonly ExitCombatMode m_exitCombatMode;

        public ExitCombatSkillEffect(IRule _owner, ETargetSource _targetSource, ExitCombatMode _exitCombatMode)
            : base(EEffectType.ExitCombat, _owner, _targetSource)
        {
            // Evaluated against the static CombatController.IsActive, not the carrier, so it
            // passes only while any combat is running.
            Predicate = CombatActivePredicate;
            m_exitCombatMode = _exitCombatMode;
        }

        private static bool CombatActivePredicate(IEffect _effect, IRulesCarrier _rules)
        {
            return CombatController.IsActive;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance ret = base.Apply(_entity, _stats);
            Animator animator = _entity.UnityComponentCache.Animator;
            // The upper-body action is reset before ending combat so no combat action stays set on
            // the animator.
            animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
            CombatController.Instance.EndLikeNothingHappened(m_exitCombatMode);
            return ret;
        }
    }
}
