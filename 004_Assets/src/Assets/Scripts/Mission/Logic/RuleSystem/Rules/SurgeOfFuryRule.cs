/*
 * Defines the Surge of Fury player skill, which starts its own animation task when executed and
 * deals damage through a dedicated effect at the animation's Hit event. Three mandatory triggers
 * gate activation, and OnExecuteSkill launches the animation keyed by the payload id.
 * SurgeOfFurySkillEffect holds the damage effect and sits inside an animator wrapper that listens
 * for Hit.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Combat;


namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class SurgeOfFuryRule : SkillRuleBase<PlayerCharacter>
    {
        public SurgeOfFuryRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
            AddMandatoryTrigger(new CombatActiveSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner) { ActivityCondition = true });
            AddMandatoryTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, true));
            AddMandatoryTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

            // The damage effect is never registered on the rule itself; SurgeOfFurySkillEffect
            // receives it and controls when it runs.
            var innerEffects = new BBList<IEffect>()
            {
                new GeneralDamageSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EApplyDamageFlags.SkillNormal, false),
            };

            // This action effect runs OnExecuteSkill when the skill executes, separate from the
            // Hit-bound effects added below.
            AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner,
                new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>.Action(OnExecuteSkill)));

            var effects = new BBList<IEffect>()
            {
                new SurgeOfFurySkillEffect(this, innerEffects),
            };
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, EntityIdSkillPayload>(this, ETargetSource.RuleOwner,
                                                                                           effects, true, AnimatorEventType.Hit));
        }

        /// <summary>
        /// Returns null because starting the animation task is the whole effect and there is no
        /// instance to track. Only the payload's Id is forwarded to the task; the stats, effect and
        /// target id are ignored.
        /// </summary>
        private static IEffectInstance OnExecuteSkill(IEffect _effect, PlayerCharacter _player, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            _player.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskSurgeOfFury(_payload.Id);
            return null;
        }
    }
}
