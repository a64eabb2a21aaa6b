/*
 * Implements an assassin disguise skill that applies a timed Disguised buff and, when used in
 * combat, waits for the fight to wind down before leaving it. OnPrepareDisguise records the
 * assassin in the static InPreparePhase list and asks the combat controller to end combat. A delay
 * effect then waits for AllReadyExitCombatAndDisguisedCondition before running the follow-up
 * effects. In combat those effects heal the player, confuse the opponents, exit combat and change
 * notoriety. OnFinishDisguise clears the prepare entry again, and several activity triggers check
 * NotInPreparePhasePredicate against that same list.
 */
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using UnityEngine;
using EMovementSpeed = AcierProtocol.EMovementSpeed;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class DisguiseRule : SkillRuleBase<AssassinCharacter>
    {
        public DisguiseRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Activity category checks receive NotInPreparePhasePredicate, which returns false
            // while the carrier is listed in InPreparePhase.
            ActivateCategoryCheckDuringActivity(NotInPreparePhasePredicate);
            ActivateMaximumTriggeredSkillsCheckDuringActivity();

            // Trigger
            var speedTrigger = new AssassinSpeedSkillTrigger(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, EMovementSpeed.Run)
                               {
                                   TriggerCondition = false,
                                   ActivityCondition = true,
                                   Predicate = NotInPreparePhasePredicate,
                               };
            // The running-speed trigger is marked as an activity condition, not a trigger
            // condition, and carries the prepare-phase predicate.
            AddMandatoryTrigger<AssassinCharacter>(speedTrigger);

            var exposedTrigger = new AssassinExposedTrigger(this, SkillFrequency, SkillCategories)
                                 {
                                     Sign = ETriggerSign.Negative,
                                     TriggerCondition = false,
                                     ActivityCondition = true,
                                     Predicate = NotInPreparePhasePredicate,
                                 };
            // The exposed trigger uses a Negative sign and is likewise an activity-only condition
            // gated by the predicate.
            AddMandatoryTrigger<AssassinCharacter>(exposedTrigger);

            // The Interruptable flag is masked out of the skill categories for this trigger.
            var anonymousTrigger = new AssassinAnonymousTrigger(this, SkillFrequency, SkillCategories & ~ETriggerCategoryFlags.Interruptable)
                                   {
                                       TriggerCondition = true
                                   };
            AddTrigger(anonymousTrigger);

            // These two triggers use only the InCombat category and target the player: one
            // requires the Carnival_01 skill, the other a kill-token count of 1.
            AddTrigger(new HasSkillSkillTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, ETriggerCategoryFlags.InCombat, ETargetSource.Player, "Carnival_01".ToEnum<SkillTypes>()));
            AddTrigger(new HasKillTokensSkillTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, ETriggerCategoryFlags.InCombat, ETargetSource.Player, 1));
            AddTrigger(new CharacterMainStateTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, EStateType.CombatCharacterMain_Roaming)
            {
                TriggerCondition = false,
                ActivityCondition = true,
                Predicate = NotInPreparePhasePredicate,
            });
            // The roaming-state check is added twice: once as an activity condition with the
            // predicate, and once here with default flags and non-interruptable categories.
            AddTrigger(new CharacterMainStateTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories & ~ETriggerCategoryFlags.Interruptable, ETargetSource.RuleOwner, EStateType.CombatCharacterMain_Roaming));

            // Effect
            var nextEffects = new BBList<IEffect>
                              {
                                  new ActionSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.Player, OnCombatDisguise)
                                  {
                                      // The first three follow-up effects are limited to InCombat;
                                      // OnFinishDisguise carries no category restriction.
                                      Categories = ETriggerCategoryFlags.InCombat,
                                  },
                                  new ExitCombatSkillEffect<AssassinCharacter>(this, ETargetSource.RuleOwner, Combat.ExitCombatMode.Disguise)
                                  {
                                      Categories = ETriggerCategoryFlags.InCombat,
                                  },
                                  new NotorietyChangeSkillEffect<AssassinCharacter>(this, .5f, ETargetSource.RuleOwner)
                                  {
                                      Categories = ETriggerCategoryFlags.InCombat,
                                  },
                                  new ActionSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.Player, OnFinishDisguise),
                              };
            // The Disguised buff's duration is driven by the Rule_SkillDuration stat, the same
            // stat the countdown uses.
            AddEffect(new BuffSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, new BooleanOrBuffGenerator(EBuffType.Disguised, StatValueCollection, StatTypes.EStatType.Rule_SkillDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid, true) { Value = true }));
            AddEffect(new CountdownTimerSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, StatTypes.EStatType.Rule_SkillDuration));
            AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnPrepareDisguise));
            // The delay effect holds nextEffects until the condition returns true.
            AddEffect(new DelaySkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, AllReadyExitCombatAndDisguisedCondition, false, nextEffects));
        }

        /// <summary>
        /// Static and shared by every DisguiseRule instance; it holds each preparing character at
        /// most once.
        /// </summary>
        private static readonly BBList<Character> InPreparePhase = new BBList<Character>(1);

        private static bool NotInPreparePhasePredicate(ITrigger _trigger, IRulesCarrier _rulesCarrier, IBuffedStatsCollectionHandle _stats)
        {
            var carrier = _rulesCarrier.Cast<Character>();
            return !InPreparePhase.Contains(carrier);
        }

        private static bool AllReadyExitCombatAndDisguisedCondition(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, ISkillPayload _payload)
        {
            // Waiting continues (false) until the assassin is either disguised or being chased.
            if (!_entity.GetIsDisguised() && !_entity.GetIsBeingChased())
            {
                return false;
            }
            if (!CombatController.IsActive)
            {
                // No combat active
                return true;
            }
            // Combat still active
            var combatController = CombatController.Instance;
            var participantCount = combatController.ParticipantCount();
            for (var i = 0; i < participantCount; ++i)
            {
                var participant = combatController.GetParticipant(i);
                if (!participant.ReadyForExitCombat())
                {
                    // Participant still fighting
                    return false;
                }
            }
            // All participants ended fighting?
            return participantCount > 0;
        }

        private static IEffectInstance OnPrepareDisguise(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            // Remove any previously existing prepared disguise
            if (InPreparePhase.Count > 0)
            {
                // Any earlier entry for this entity is removed before adding, which keeps one
                // entry per entity.
                InPreparePhase.RemoveAll(_c => _c == _entity);
            }
            // Add a new prepared disguise
            InPreparePhase.Add(_entity);

            // If in combat, end combat
            var combatController = CombatController.Instance;
            // The exit mode is set only when none is chosen yet, so an exit mode already in
            // progress is not overwritten.
            if (CombatController.IsActive && combatController.PlayerExitCombatMode == Combat.ExitCombatMode.None)
            {
                combatController.PlayerExitCombatMode = Combat.ExitCombatMode.EndOfCombatImminent; // Wait until all enemies are finished
            }

            return null;
        }

        private static IEffectInstance OnCombatDisguise(IEffect _effect, PlayerCharacter _player, IBuffedStatsCollectionHandle _stats, EntityId _targetentityid, ISkillPayload _payload)
        {
            // Base healing is the player's actual max health times the rule's relative-retrieve
            // stat.
            var healing = _player.PlayerStats.Get_float(StatTypes.EStatType.Character_Conflict_ActualMaxHealth) * _stats.Get_float(StatTypes.EStatType.Rule_RetrieveHealthRelative);
            var killTokenCount = _player.PlayerStats.Get_int(StatTypes.EStatType.Player_KillTokenCount);                // We fetch these value before exiting kill token mode...
            var killTokenRequiredForKill = _player.PlayerStats.Get_int(StatTypes.EStatType.Player_KillTokenRequiredForKill);   // ...because afterwards the kill token count is zero.
            // Example: 3 tokens with 5 required gives (3-1)/(5-1) = 0.5. With 0 or 1 token the
            // ratio clamps to 0, and a requirement of 1 or less also gives 0.
            var healingRatio = killTokenRequiredForKill > 1 ? Mathf.Max(0f, (float)(killTokenCount - 1) / (killTokenRequiredForKill - 1)) : 0f; // Even without using a kill token for a kill we get at least some health back
            healing *= healingRatio;

            Combat.CombatHelper.ExitKillTokenMode(true);

            if (healing > 0f)
            {
                Combat.CombatHelper.ApplyGenericHeal(null, _player, Combat.EApplyDamageFlags.None, healing);
            }

            var confuseDuration = _stats.Get_int(StatTypes.EStatType.Rule_ConfusedDuration);
            if (confuseDuration > 0)
            {
                var combatController = CombatController.Instance;
                // Every combat participant except the player gets a Confused buff lasting
                // confuseDuration.
                for (int i = 0, participantCount = combatController.ParticipantCount(); i < participantCount; ++i)
                {
                    var participant = combatController.GetParticipant(i).Character;
                    if (participant == _player)
                    {
                        continue;
                    }
                    participant.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.Confused, confuseDuration));
                }
            }
            return null;
        }

        private static IEffectInstance OnFinishDisguise(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetentityid, ISkillPayload _payload)
        {
            // Remove prepared disguise
            InPreparePhase.Remove(_entity);

            return null;
        }
    }
}
