/*
 * Shared base for max-health rules: each subclass supplies the max-health buff through
 * AddMaxHealthEffect, and the base also adds an action effect aimed at the rule owner. When that
 * action runs, the owner's computed stats are refreshed and Copy is called with ActualMaxHealth
 * first and Health second. The returned effect instance does nothing on Update and, on Abort,
 * repeats the same refresh and Copy on the entity it captured.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public abstract class MaxHealthRuleBase : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// Assigned once in the constructor from the subclass's AddMaxHealthEffect result.
        /// </summary>
        protected readonly CustomBuffGenerator<float> m_Generator;

        /// <summary>
        /// Called from the base constructor, so overrides run before their own class's constructor
        /// body and cannot rely on its fields.
        /// </summary>
        protected abstract CustomBuffGenerator<float> AddMaxHealthEffect();

        protected MaxHealthRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The buff is registered before the action effect is added, so the action's stat
            // refresh already includes it.
            m_Generator = AddMaxHealthEffect();


            // ETargetSource.RuleOwner makes the action run on the entity owning this rule.
            this.AddEffect(new ActionEffect<PlayerCharacter>(this, ETargetSource.RuleOwner, Action));
        }

        private IEffectInstance Action(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, ActionEffect<PlayerCharacter> _effect, EntityId _targetId)
        {
            // Refreshing first means Copy reads freshly computed values that include the
            // max-health buff rather than stale ones.
            _entity.EntityStats.UpdateComputedStatsExplicit();
            _entity.EntityStats.Copy(EStatType.Character_Conflict_ActualMaxHealth, EStatType.Character_Conflict_Health);

            // The instance captures the entity so Abort can redo the copy later.
            return new EffectInstance(_effect, _entity);
        }

        /// <summary>
        /// Holds only the entity; it carries no timer or other per-update state.
        /// </summary>
        private class EffectInstance : EffectInstanceBase
        {
            private PlayerCharacter m_Entity;

            public EffectInstance(IEffect _effect, PlayerCharacter _entity) :
                base(_effect)
            {
                m_Entity = _entity;
            }

            /// <summary>
            /// Does no work and always returns true.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                return true;
            }

            /// <summary>
            /// Uses the captured m_Entity, not the _entity argument, and repeats the
            /// refresh-then-Copy order from Action.
            /// </summary>
            public override void Abort(IRulesCarrier _entity)
            {
                m_Entity.EntityStats.UpdateComputedStatsExplicit();
                m_Entity.EntityStats.Copy(EStatType.Character_Conflict_ActualMaxHealth, EStatType.Character_Conflict_Health);
            }
        }
    }
}
