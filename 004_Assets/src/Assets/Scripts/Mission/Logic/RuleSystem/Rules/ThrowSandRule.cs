/*
 * Implements the Throw Sand assassin skill in two phases. When the living-enemy trigger fires,
 * OnThrowSand starts the throw animation toward the target and, outside combat, holds the main
 * state machine until that animation finishes. At the animation's Hit event, OnHitSand applies
 * blindness, bleeding and a sanded status to each collected target. All durations and amounts come
 * from the stats handle passed to the callbacks rather than from constants.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using SharedBaseLib.Core;
using EffectsHelper = Assets.Scripts.Mission.Logic.RuleSystem.Effects.EffectsHelper;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;


namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ThrowSandRule : ApproachSkillRuleBase
    {
        public ThrowSandRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // This single trigger is the rule's only activation gate; it uses the rule's
            // SkillFrequency and SkillCategories and takes its target from the payload.
            AddMandatoryTrigger(new LivingEnemySkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload));

            var innerEffects = new BBList<IEffect>()
            {
                new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload,
                    new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>.Action(OnHitSand)),
            };
            // OnThrowSand runs as soon as the skill executes. OnHitSand is only passed to the
            // wrapper below, so its effects land at the Hit event.
            AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload,
                new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>.Action(OnThrowSand)));
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner,
                                                                                           innerEffects, true, AnimatorEventType.Hit));

        }

        private static IEffectInstance OnThrowSand(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats,
                                                                     EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            var target = _targetEntityId.GetEntity<IPositionEntity>();
            var taskManager = _entity.UnityComponentCache.AnimationController.TaskManager;

            taskManager.CreateAnimationTaskThrowSand(target);

            // Outside combat the character enters Generic_WaitingForAnim, tied to the ThrowSand
            // task on the Base layer. Roaming is passed as both follow-up states, so it returns to
            // roaming either way.
            if (!CharacterHelper.GetIsInCombat(_entity))
            {
                DelayState.EnterCallbackDelayState(_entity.AssassinCharacterStateMachines.PlayerMain, EStateType.Generic_WaitingForAnim, EStateType.CombatCharacterMain_Roaming,
                                                   EStateType.CombatCharacterMain_Roaming, AnimationTaskType.ThrowSand, AnimationTaskManager.ELayer.Base, false);
            }

            return null;
        }


        private static IEffectInstance OnHitSand(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats,
                                                                  EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            // All four values are read once, before the loop, so every target receives the same
            // duration, interval and amount.
            var blindDuration = _stats.Get_int(EStatType.Rule_BlindedDuration);
            var bleedDuration = _stats.Get_int(EStatType.Rule_BleedDuration);
            var bleedInterval = _stats.Get_int(EStatType.Rule_BleedInterval);
            var bleedAmountRelative = _stats.Get_float(EStatType.Rule_BleedAmountRelative);
            // EffectsHelper builds the target list from the chosen target id and the stats. An
            // empty list skips the loop but not the check below it.
            var targets = EffectsHelper.CollectBestTargetCharacters(_entity, _targetEntityId, _stats);
            for (var i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                EffectsHelper.CharacterBlinded(target, blindDuration);
                EffectsHelper.CharacterBleedingRelative(target, bleedDuration, bleedInterval, bleedAmountRelative);
                EffectsHelper.CharacterSanded(target);
            }
            // Bleeding counts as configured only when both amount and duration are positive. For
            // example, amount 0.1 with duration 3 sets the player's bleeding kill-token stat to
            // int.MinValue, while amount 0.1 with duration 0 leaves it unchanged. The interval is
            // not checked, and the stat is set even when no target was collected.
            if (bleedAmountRelative > 0f && bleedDuration > 0)
            {
                LogicMain.PlayerEntity.PlayerStats.Set_int(EStatType.Player_LastTurnKillTokenFromBleeding, int.MinValue);
            }

            return null;
        }
    }
}
