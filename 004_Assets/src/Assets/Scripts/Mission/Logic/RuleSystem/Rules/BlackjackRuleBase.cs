/*
 * Sets up an assassin's knockout skill that needs a living enemy target, taken from the skill
 * payload, and fires from the assassin's anonymous trigger. OnBlackjack runs at once: it starts
 * the paired knockout animations and stuns the target. The pickpocket, OnHit and crowd-hotspot
 * effects are held in a wrapper until the assassin's animator reports its Hit event. OnHit then
 * alarms nearby living enemies other than the victim and counts hireling successes.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public abstract class BlackjackRuleBase : ApproachSkillRuleBase
    {
        protected BlackjackRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Trigger
            AddMandatoryTrigger<AssassinCharacter>(new LivingEnemySkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload));
            // Both triggers are added as mandatory, and this one is flagged as a trigger
            // condition.
            AddMandatoryTrigger<AssassinCharacter>(new AssassinAnonymousTrigger(this, SkillFrequency, SkillCategories){TriggerCondition = true});

            // Effect
            AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnBlackjack));
            // The wrapper listens on the rule owner's animator and runs its inner effects only on
            // AnimatorEventType.Hit, while the inner effects still act on the payload target.
            AddEffect<AnimatorListeningSkillEffectsWrapper<AssassinCharacter, IEntityIdSkillPayload>>(new AnimatorListeningSkillEffectsWrapper<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, new BBList<IEffect>
                {
                    new PickpocketSkillEffect<AssassinCharacter>(this, ETargetSource.Payload, StatTypes.EStatType.Rule_HirelingLevelFactor_2, StatTypes.EStatType.Rule_HirelingLevelFactor_3),
                    new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnHit),
                    new AddCrowdHotspotSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, 0f, 20f, 15f, true, 0f, 0f, ReactionType.Invalid),
                }, false,
                AnimatorEventType.Hit));
        }

        private static IEffectInstance OnBlackjack(IEffect _effect, AssassinCharacter _assassin, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            var enemy = _targetEntityId.GetEntity<Character>();

            // A single front-or-back direction is computed once and passed to both animation
            // tasks, so attacker and victim play matching variants.
            var direction = AnimationHelper.DetermineDirectionFrontOrBack(_assassin.GameObject, enemy.GameObject);
            // The instigator animation is started regardless of whether the target's task is
            // accepted below.
            _assassin.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskBlackjackInstigator(_assassin.Id, _targetEntityId, direction);
            // The stun is applied only when the target's blackjack animation task is created
            // successfully.
            if (enemy.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskBlackjackTarget(_assassin.Id, _targetEntityId, direction))
            {
                // The stun length comes from the Rule_StunDuration stat, passed through the
                // hireling-level turn-count helper together with the assassin and rule stats.
                var turnCount = RulesHelper.LinearHirelingLevelTurnCountProcessor1(_assassin, _stats, _stats.Get_int(StatTypes.EStatType.Rule_StunDuration));
                EffectsHelper.CharacterBlackjacked(enemy, turnCount);
            }
            return null;
        }

        private static IEffectInstance OnHit(IEffect _effect, AssassinCharacter _assassin, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            var enemy = _targetEntityId.GetEntity<Character>();
            const float ALARM_RADIUS = 5f;
            // Only living enemies within 5 units of the assassin's position are collected.
            var enemies = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(_assassin.Position, ALARM_RADIUS, e => CharacterHelper.FilterEnemyAlivePredicate(e));
            // Attention! In contrast to other attacks, the guard who is getting knocked out does NOT get alarmed.
            foreach (var neighbour in enemies)
            {
                if (neighbour == enemy)
                {
                    continue;
                }
                EffectsHelper.CharacterAlarmed(_assassin, neighbour);
            }
            // The success counter is raised only when the attacker is a hireling.
            if (_assassin as HirelingCharacter != null)
            {
                LogicMain.MissionResult.IncreaseSuccessfullHirelingAttack();
            }
            return null;
        }
    }
}
