/*
 * Defines a player skill that throws a bomb and, when the bomb projectile explodes, damages and
 * disrupts the characters around it. The constructor registers an anonymous trigger and then three
 * effects in order. OnBombThrow starts the deploy animation and a waiting state. The animator's
 * ProjectileStart event spawns a JackInTheBox projectile and an exposing effect. The Hit event
 * runs a jack-box area effect. The projectile carries the area-hit wrapper, whose OnBombExplode
 * action and fearsome effect make up the explosion; OnBombExplode takes its radius, status
 * durations and FX guid from the rule stats.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;

using Database;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class JackInTheBoxRule : SkillRuleBase<PlayerCharacter>
    {
        public JackInTheBoxRule(IRuleDefinition _definition, IList<float> _parameters)
            : base(_definition, _parameters)
        {
            // The mandatory trigger is built from the rule's own skill frequency and categories,
            // with its condition set to true when it is created.
            AddMandatoryTrigger(new AssassinAnonymousTrigger(
                this,
                SkillFrequency,
                SkillCategories)
            {
                TriggerCondition = true
            });

            // This wrapper is built first because the spawn effect below takes it as its area-hit
            // effects. OnBombExplode targets the payload, which carries the projectile, while the
            // fearsome effect targets the rule owner.
            SkillEffectsWrapper wAreaHitEffect = new SkillEffectsWrapper(
                new BBList<IEffect> {
                    new ActionSkillEffect<PlayerCharacter, IEntityIdProjectileSkillPayload>(this, ETargetSource.Payload, OnBombExplode),
                    new FearsomeSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner),
                }, null);

            // Spawning the projectile and exposing the owner are grouped so that one animator
            // event can run both together.
            BBList<IEffect> wEffectsToSpawn = new BBList<IEffect>
            {
                new SpawnProjectileSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(
                    this,
                    ETargetSource.RuleOwner,
                    EProjectileType.JackInTheBox,
                    null,
                    wAreaHitEffect),
                new ExposingEffect(this)
            };

            BBList<IEffect> wDelayedEffectsHit = WrapEffect(
                new JackBoxAreaSkillEffect<PlayerCharacter, ISkillPayload>(
                    this,
                    ETargetSource.RuleOwner)
            );

            //  Add the effect
            AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(
                this,
                ETargetSource.RuleOwner,
                OnBombThrow));

            // These effects do not run when the rule fires; they run on the ProjectileStart
            // animator event.
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, EntityIdSkillPayload>(
                this,
                ETargetSource.RuleOwner,
                wEffectsToSpawn,
                false,
                AnimatorEventType.ProjectileStart));

            // The area effect is tied to the animator's Hit event, which keeps it apart from the
            // projectile spawn above.
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, EntityIdSkillPayload>(
                this,
                ETargetSource.RuleOwner,
                wDelayedEffectsHit,
                false,
                AnimatorEventType.Hit));
        }

        /// <summary>
        /// Puts a single effect in a new list so it fits the list-taking wrapper.
        /// </summary>
        private static BBList<IEffect> WrapEffect(IEffect _effect)
        {
            return new BBList<IEffect>
            {
                _effect
            };
        }

        /// <summary>
        /// Starts the DeployBomb animation task, then puts the main state machine into the
        /// waiting-for-animation state for that task on the base layer, with roaming as both
        /// follow-up states. It returns null, so no effect instance is kept.
        /// </summary>
        private static IEffectInstance OnBombThrow(IEffect _effect, PlayerCharacter _assassin, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            // Trigger animation
            _assassin.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskDeployBomb();

            //Enter DelayedState, wait for the animation to finish before giving back potential control
            DelayState.EnterCallbackDelayState(_assassin.PlayerCharacterStateMachines.PlayerMain,
                                                        EStateType.Generic_WaitingForAnim,
                                                        EStateType.CombatCharacterMain_Roaming,
                                                        EStateType.CombatCharacterMain_Roaming,
                                                        AnimationTaskType.DeployBomb,
                                                        AnimationTaskManager.ELayer.Base,
                                                        false);

            return null;
        }

        /// <summary>
        /// Runs at the projectile's position. It collects characters within twice the blast radius,
        /// then treats enemies, assassins and special NPCs in different ways. Afterwards it makes
        /// the crowd flee and, if any enemy was hit, adds to the kill tokens. It returns null.
        /// </summary>
        private static IEffectInstance OnBombExplode(IEffect _effect, PlayerCharacter _assassin, IBuffedStatsCollectionHandle _ruleStats, EntityId _targetEntityId, IEntityIdProjectileSkillPayload _payload)
        {
            Vector3 wCurrentPosition = _payload.Projectile.Position;
            IPositionProvider wPositionProvider = new SimplePositionProvider(wCurrentPosition);
            bool wHasHitAnyCharacter = false;
            bool wHasKilledImportantNpc = false;

            string wGuid = _ruleStats.Get_String(EStatType.Rule_FxGuid);
            GameID wFxGameId = Main.Instance.GameDB.FindGameIdFromGuid(wGuid);
            EffectHelper.SpawnEffectInWorld(wFxGameId, wCurrentPosition);

            // These hold the silence and blind durations, read as ints and passed to the status
            // helpers below.
            var wRadiusCharacterSilenced = _ruleStats.Get_int(EStatType.Rule_SilencedDuration);
            var wRadiusCharacterBlinded = _ruleStats.Get_int(EStatType.Rule_BlindedDuration);

            float wRadius = _ruleStats.Get_float(EStatType.Rule_EffectRadius);
            float wRadiusSquared = wRadius * wRadius;
            // Example: a radius of 3 gives wRadiusSquared 9 and a search radius of 6. An enemy 4
            // units away is collected but fails the check of 16 against 9, so it takes no damage
            // but can still receive the alarm and status effects.
            float wSearchRadius = wRadius * 2.0f; // Twice the explosion radius will include all entities that could hit us (due to two posts checks once at explosion time and once at projectile deploy time)
            var wRadiusCharacterConfused = _ruleStats.Get_int(EStatType.Rule_ConfusedDuration);

            var wTargetsHit = LogicMain.EntityManager.CollectEntitiesInRadius<Character>(wCurrentPosition,
                                                                                       wSearchRadius,
                                                                                       CharacterHelper.FilterBombHitCharacters);

            foreach (Character wTarget in wTargetsHit)
            {
                EnemyCharacter wTargetEnemy = wTarget as EnemyCharacter;

                if (wTargetEnemy != null)
                {
                    // Enemies that are dead or about to die are skipped entirely: no damage, no
                    // status effects, no kill flag.
                    if (CharacterHelper.GetDeadOrAboutToDie(wTargetEnemy))
                        continue;
                    
                    if (wTarget.Position.DistanceSquared(wCurrentPosition) <= wRadiusSquared)
                    {
                        wHasHitAnyCharacter = true;
                        CombatHelper.ApplySkillDamage(_assassin, _assassin, wTargetEnemy, _ruleStats, EApplyDamageFlags.SkillBomb);
                        EffectsHelper.CharacterBombHit(wPositionProvider, wTargetEnemy , 0);
                    }

                    // wHasHitAnyCharacter covers every enemy hit so far in this loop, not only
                    // this one. Any other enemy in the search radius, hit or not, is alarmed,
                    // confused, silenced and blinded.
                    if (wHasHitAnyCharacter && CharacterHelper.GetHasZeroHealth(wTargetEnemy))
                    {
                        wHasKilledImportantNpc = true;
                    }
                    else
                    {
                        EffectsHelper.CharacterAlarmed(wPositionProvider, wTargetEnemy);
                        EffectsHelper.CharacterConfused(wTargetEnemy, wRadiusCharacterConfused);
                        EffectsHelper.CharacterSilence(wTargetEnemy, wRadiusCharacterSilenced);
                        EffectsHelper.CharacterBlinded(wTargetEnemy, wRadiusCharacterBlinded, 0);
                    }
                }
                else if (wTarget is AssassinCharacter)
                {
                    // Assassins are not given the plain distance test. The helper gets the squared
                    // radius and decides whether the bomb reaches them.
                    if (EffectsHelper.CanAssassinBeHitByBomb(wPositionProvider, wRadiusSquared, wTarget as AssassinCharacter))
                    {
                        // Apply damage only if the entity is the player: applying damage to other assassin clones creates crash in the combat state machines
                        PlayerCharacter wPlayer = wTarget as PlayerCharacter;
                        if(wPlayer != null)
                        {
                            CombatHelper.ApplySkillDamage(_assassin, _assassin, wTarget, _ruleStats, EApplyDamageFlags.SkillBomb);
                        }
                        EffectsHelper.CharacterBombHit(wPositionProvider, wTarget, 0);
                    }
                }
                else if (wTarget is NpcCharacter)
                {
                    // Special NPCs get the squared radius too, and their helper decides what
                    // happens to them.
                    EffectsHelper.CharacterBombHitSpecialNpc(wPositionProvider, wRadiusSquared, wTarget);
                }
            }

            // The crowd flees over the wider search radius, not just the blast radius.
            EffectsHelper.LetCrowdFleeFromBomb(wCurrentPosition, wSearchRadius);

            // Increment kill token count if the bomb has hit at least one enemy character
            if (wHasHitAnyCharacter)
            {
                // Passes whether an enemy was left at zero health, so the count can treat such a
                // kill differently.
                CombatHelper.IncreaseKillTokenCount(wHasKilledImportantNpc);
            }

            return null;
        }
    }

}
