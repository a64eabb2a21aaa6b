/*
 * Defines a player skill that throws a tripwire bomb and resolves its explosion. The constructor
 * registers a mandatory trigger and two effects: one starts the deploy-bomb animation and a
 * waiting state, and the other waits for the animator's ProjectileStart event before spawning a
 * TripwireBomb projectile and applying an ExposingEffect. The spawned projectile carries two
 * effect wrappers. On deployment, the previously tracked bomb is expired and the new one is
 * recorded in a static field shared by every instance of this rule. On explosion, nearby
 * characters are damaged, bled, frightened, alarmed or confused depending on their type and
 * distance, the crowd flees, and a kill-token stat may be updated.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class TripwireBombRule : SkillRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// Static, so it is shared across all instances of this rule. It starts as the invalid id,
        /// and OnBombDeployed null-checks the lookup before expiring anything, so the first
        /// deployment finds nothing to expire.
        /// </summary>
        static private EntityId LastActiveProjectile = EntityId.InvalidId;

        public TripwireBombRule(IRuleDefinition _definition, IList<float> _parameters)
            : base(_definition, _parameters)
        {
            var assassinAnonymousTrigger = new AssassinAnonymousTrigger(this, SkillFrequency, SkillCategories);
            assassinAnonymousTrigger.TriggerCondition = true;

            AddMandatoryTrigger(assassinAnonymousTrigger);

            SharedBaseLib.Core.BBList<IEffect> onBombDeployedEffects = new SharedBaseLib.Core.BBList<IEffect>
            {
                new ActionSkillEffect<PlayerCharacter, IEntityIdProjectileSkillPayload>(this, ETargetSource.Payload, OnBombDeployed)
            };

            SharedBaseLib.Core.BBList<IEffect> onBombExplodeEffects = new SharedBaseLib.Core.BBList<IEffect>
            {
                new ActionSkillEffect<PlayerCharacter, IEntityIdProjectileSkillPayload>(this, ETargetSource.Payload, OnBombExplode)
            };

            // The spawn effect receives these wrappers in deployed-then-explodes order, and the
            // projectile runs them at those two moments with the projectile in the payload.
            SkillEffectsWrapper projectileBombDeployedEffectsWrapper = new SkillEffectsWrapper(onBombDeployedEffects);
            SkillEffectsWrapper projectileBombExplodesEffectsWrapper = new SkillEffectsWrapper(onBombExplodeEffects);

            SharedBaseLib.Core.BBList<IEffect> onBombThrowEffects = new SharedBaseLib.Core.BBList<IEffect>
            {
                new SpawnProjectileSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, EProjectileType.TripwireBomb, projectileBombDeployedEffectsWrapper, projectileBombExplodesEffectsWrapper),
                new ExposingEffect(this)
            };

            // The throw action runs right away, while the listening wrapper holds the spawn and
            // exposing effects until the animator raises ProjectileStart. This is how the bomb
            // appears in sync with the deploy animation.
            AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnBombThrow));
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, EntityIdSkillPayload>(this, ETargetSource.RuleOwner, onBombThrowEffects, false, AnimatorEventType.ProjectileStart));
        }

        /// <summary>
        /// Starts the DeployBomb animation task, then parks the main state machine in
        /// Generic_WaitingForAnim tied to that task on the base layer, with Roaming given for both
        /// follow-up states. It returns null, so no effect instance is kept.
        /// </summary>
        static private IEffectInstance OnBombThrow(IEffect _effect, PlayerCharacter _assassin, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            _assassin.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskDeployBomb();

            _assassin.PlayerCharacterStateMachines.PlayerMain.EnterCallbackDelayState(Logic.StateMachines.EStateType.Generic_WaitingForAnim,
                                                         Logic.StateMachines.EStateType.CombatCharacterMain_Roaming,
                                                         Logic.StateMachines.EStateType.CombatCharacterMain_Roaming,
                                                         AnimationTaskType.DeployBomb, AnimationTaskManager.ELayer.Base, false);

            return null;
        }

        /// <summary>
        /// Keeps at most one tracked bomb. If the previous projectile can still be resolved, its
        /// flight state machine is expired before the new projectile's id replaces it.
        /// </summary>
        private IEffectInstance OnBombDeployed(IEffect _effect, PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetentityid, IEntityIdProjectileSkillPayload _payload)
        {
            Projectile lastProjectile = LastActiveProjectile.TryGetEntity<Projectile>();
            if (lastProjectile != null)
            {
                lastProjectile.ProjectileStateMachines.ProjectileFlight.Expire();
            }
            LastActiveProjectile = _payload.Projectile.Id;

            return null;
        }

        /// <summary>
        /// Runs when the projectile explodes, using the projectile's current position as the centre
        /// for FX, damage and crowd reactions. It returns null.
        /// </summary>
        static private IEffectInstance OnBombExplode(IEffect _effect, PlayerCharacter _assassin, IBuffedStatsCollectionHandle _ruleStats, EntityId _targetEntityId, IEntityIdProjectileSkillPayload _payload)
        {
            bool bHurtSomeone = false;
            bool bKilledSomeone = false;

            Vector3 hitpos = _payload.Projectile.Position;

            SimplePositionProvider bombhiteffectorigin = new SimplePositionProvider(hitpos);

            // The FX is identified by a GUID string in the rule stats, resolved to a GameID
            // through the game database, then spawned at the hit position.
            string sCollisionFxID = _ruleStats.Get_String(EStatType.Rule_FxGuid);

            // Spawn FX

            global::Database.GameID gameIDCollisionFX = Main.Instance.GameDB.FindGameIdFromGuid(sCollisionFxID);
            global::Database.EffectHelper.SpawnEffectInWorld(gameIDCollisionFX, hitpos);

            //damage and effects
            int bleedduration = _ruleStats.Get_int(EStatType.Rule_BleedDuration);
            int bleedinterval = _ruleStats.Get_int(EStatType.Rule_BleedInterval);

            float bleedAmountRelative = _ruleStats.Get_float(EStatType.Rule_BleedAmountRelative);

            // Two radii are used. Damage uses eRadius, compared against squared distance to avoid
            // a square root. Collection and crowd fleeing use twice that radius. With eRadius 3,
            // enemies take damage when their squared distance is below 9 and are collected out to
            // 6.
            float eRadius = _ruleStats.Get_float(EStatType.Rule_EffectRadius);
            float eRadiusPow2 = eRadius * eRadius;
            float eRadiusBig = eRadius * 2.0f;

            IBuffGenerator frightenedBuff = BuffHelpers.MakeFrightenedBuffGenerator(_ruleStats.StatValueCollection);
            IEnumerable<Character> charactersOnMap = LogicMain.EntityManager.CollectEntitiesInRadius<Character>(hitpos, eRadiusBig, CharacterHelper.FilterBombHitCharacters);

            int CONFUSED_BUFF_DURATION = _ruleStats.Get_int(EStatType.Rule_ConfusedDuration);

            foreach (Character other in charactersOnMap)
            {
                var otherEnemy = other as EnemyCharacter;
                if (otherEnemy != null)
                {
                    if (otherEnemy.GetDeadOrAboutToDie())
                        continue;

                    // Strict less-than, so an enemy exactly on the radius edge takes no damage.
                    if (Vector3.SqrMagnitude(otherEnemy.Position - hitpos) < eRadiusPow2)
                    {
                        bHurtSomeone = true;

                        CombatHelper.ApplySkillDamage(_assassin, _assassin, otherEnemy, _ruleStats, EApplyDamageFlags.SkillBomb);
                        // The first call deals the bomb damage. The second call's return value,
                        // made with the SimulateOnly flag, only scales the bleed: with
                        // bleedAmountRelative 0.5 and a return of 40, CharacterBleeding gets 20.
                        float finalGunpowderDamage = CombatHelper.ApplySkillDamage(_assassin, _assassin, otherEnemy, _ruleStats, EApplyDamageFlags.ApplyGunpowder | EApplyDamageFlags.IsSkillOrigin | EApplyDamageFlags.SimulateOnly);

                        EffectsHelper.CharacterBleeding(otherEnemy, bleedduration, bleedinterval, bleedAmountRelative * finalGunpowderDamage);
                        BuffHelpers.ApplyBuffGenerator(frightenedBuff, _assassin, otherEnemy);

                        EffectsHelper.CharacterBombHit(bombhiteffectorigin, otherEnemy);
                    }

                    // bHurtSomeone accumulates over the loop rather than per enemy. Once any enemy
                    // has been hit, every later enemy at zero health, even one outside the damage
                    // radius, sets bKilledSomeone and skips the alarm and confusion. Damaged
                    // enemies that survive are still alarmed and confused.
                    if (bHurtSomeone && otherEnemy.GetHasZeroHealth())
                    {
                        bKilledSomeone = true;
                    }
                    else
                    {
                        EffectsHelper.CharacterAlarmed(bombhiteffectorigin, otherEnemy);
                        EffectsHelper.CharacterConfused(otherEnemy, CONFUSED_BUFF_DURATION);
                    }
                }
                else if (other is AssassinCharacter)
                {
                    // Assassins use a helper test against the squared radius. Only a
                    // PlayerCharacter also takes damage and bleeding, while other assassins only
                    // get the bomb-hit reaction.
                    if (EffectsHelper.CanAssassinBeHitByBomb(bombhiteffectorigin, eRadiusPow2, other as AssassinCharacter))
                    {
                        if (other is PlayerCharacter)
                        {
                            CombatHelper.ApplySkillDamage(_assassin, _assassin, other, _ruleStats, EApplyDamageFlags.SkillBomb);
                            float finalGunpowderDamage = CombatHelper.ApplySkillDamage(_assassin, _assassin, other, _ruleStats, EApplyDamageFlags.ApplyGunpowder | EApplyDamageFlags.IsSkillOrigin | EApplyDamageFlags.SimulateOnly);

                            EffectsHelper.CharacterBleeding(other, bleedduration, bleedinterval, bleedAmountRelative * finalGunpowderDamage);
                        }

                        EffectsHelper.CharacterBombHit(bombhiteffectorigin, other);
                    }
                }
                else if (other is NpcCharacter)
                {
                    // NPCs are handled entirely by the helper, which receives the squared radius
                    // to make its own range check.
                    EffectsHelper.CharacterBombHitSpecialNpc(bombhiteffectorigin, eRadiusPow2, other);
                }
            }

            // let the crowd flee
            EffectsHelper.LetCrowdFleeFromBomb(hitpos, eRadiusBig);


            // Only enemy hits set bHurtSomeone, so hitting only assassins or NPCs leaves the stat
            // untouched.
            if (bHurtSomeone)
            {
                // The stat stays int.MinValue unless IncreaseKillTokenCount returns true, in which
                // case it becomes the current turn.
                int qtyBomb = int.MinValue;

                if (CombatHelper.IncreaseKillTokenCount(bKilledSomeone))
                    qtyBomb = LogicMain.CurrentTurn;

                LogicMain.PlayerEntity.PlayerStats.Set_int(EStatType.Player_LastTurnKillTokenFromBleeding, qtyBomb);
            }

            return null;
        }
    }
}
