/*
 * Two skill rules. StickyBombRule reacts to a skill aimed at a living enemy: it plays the throw
 * animation at once, and at the animator's ProjectileStart event it spawns a sticky bomb
 * projectile carrying two effect wrappers. One wrapper runs OnBombHit, which tags the target with
 * a StickyBomb buff and icon and may start a panic. The other grants an armored buff and runs
 * OnBombExplode, which damages, alarms and confuses characters around the bomb and then removes
 * the buffs and icon that OnBombHit set. StunningStrikeRule chains animator events so that damage,
 * a stun buff and the victim's reaction happen on the Hit event.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;
using UnityEngine;


namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// Rule for the sticky bomb skill; the triggering payload's entity id is the bomb's target
    /// throughout.
    /// </summary>
    public class StickyBombRule : ApproachSkillRuleBase
    {
        /// <summary>
        /// Same slot is used to set the bomb icon in OnBombHit and to check and clear it in
        /// OnBombExplode, so the two stay paired through this constant.
        /// </summary>
        private const int IconPriority = 3;
        /// <summary>
        /// Outer ring for alarm, confusion and crowd flight on explosion; with an effect radius of
        /// 3 the outer ring is 6, while damage stays within 3.
        /// </summary>
        private const float ExplosionRadiusFactor = 2f;

        /// <summary>
        /// Panic factors scale the same effect radius used by the explosion; a duration factor of 1
        /// keeps the stat's turn count unchanged.
        /// </summary>
        private const float PanicCrowdFleeRadiusFactor = 2f;
        private const float PanicConfuseEnemiesRadiusFactor = 2f;
        private const float PanicConfusedDurationFactor = 1f;

        public StickyBombRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
            // Fires only while the rule is active and only for a living enemy, taken from the
            // payload.
            AddMandatoryTrigger<AssassinCharacter>(new LivingEnemySkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload) { ActivityCondition = true });

            // Single-effect wrapper whose only action is OnBombHit on the payload target.
            SkillEffectsWrapper explosionEffects = WrapSkillEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdProjectileSkillPayload>(this, ETargetSource.Payload, OnBombHit));
            // The armored buff goes to the rule owner, cannot be aborted, and is gated by
            // PowderMonkeyPredicate; OnBombExplode then runs on the payload target.
            SkillEffectsWrapper hitEffects = new SkillEffectsWrapper(new BBList<IEffect>
                                                                     {
                                                                         new BuffSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, BuffHelpers.MakeArmoredBuffGenerator(StatValueCollection)) { IsAbortable = false, Predicate = PowderMonkeyPredicate },
                                                                         new ActionSkillEffect<AssassinCharacter, IEntityIdProjectileSkillPayload>(this, ETargetSource.Payload, OnBombExplode)
                                                                     });

            BBList<IEffect> effects;

            // The projectile receives both wrappers, so neither OnBombHit nor OnBombExplode runs
            // until the projectile exists.
            effects = new BBList<IEffect>
                      {
                          new SpawnProjectileSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, Definitions.ProjectileData.EProjectileType.StickyBomb, explosionEffects, hitEffects)
                      };

            // Added first and not event-gated, so the throw animation starts as soon as the skill
            // fires.
            AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnBombThrow));
            // Spawning waits for the ProjectileStart animator event, keeping the bomb's release in
            // step with the throw animation.
            AddEffect(new AnimatorListeningSkillEffectsWrapper<AssassinCharacter, EntityIdSkillPayload>(this, ETargetSource.RuleOwner, effects, false, AnimatorEventType.ProjectileStart));
        }

        /// <summary>
        /// Grants the armored buff only when the carrier is a player character, so other assassins
        /// get none.
        /// </summary>
        private bool PowderMonkeyPredicate(IEffect _effect, IRulesCarrier _rulesCarrier)
        {
            return _rulesCarrier is PlayerCharacter;
        }

        /// <summary>
        /// Packs one effect into a SkillEffectsWrapper so it can be handed to the projectile like a
        /// multi-effect list.
        /// </summary>
        private static SkillEffectsWrapper WrapSkillEffect(IEffect _effect)
        {
            BBList<IEffect> effects = new BBList<IEffect>
                                     {
                                         _effect,
                                     };

            return new SkillEffectsWrapper(effects);
        }

        /// <summary>
        /// Queues the splinter bomb animation toward the target; outside combat the main state
        /// machine waits for that upper-body animation and returns to roaming on either outcome.
        /// Returns null, so no lasting effect instance is kept.
        /// </summary>
        private static IEffectInstance OnBombThrow(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            _entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskSplinterBomb(_payload.Id.GameEntity);

            if (!CharacterHelper.GetIsInCombat(_entity))
            {
                _entity.AssassinCharacterStateMachines.PlayerMain.EnterCallbackDelayState(EStateType.Generic_WaitingForAnim, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.SplinterBomb, AnimationTaskManager.ELayer.UpperBody, false);
            }

            return null;
        }

        private static IEffectInstance OnBombHit(IEffect _effect, AssassinCharacter _assassin, IBuffedStatsCollectionHandle _ruleStats, EntityId _targetEntityId, IEntityIdProjectileSkillPayload _payload)
        {
            Character initialTarget = _targetEntityId.TryGetEntity<Character>();
            // The target may have vanished while the bomb was in flight; then nothing is tagged.
            if (initialTarget == null)
            {
                return null;
            }

            // The flight type is stored on the projectile's stats as an int and cast back to the
            // enum.
            EProjectileFlightType flightType = (EProjectileFlightType)_payload.Projectile.EntityStats.Get_int(StatTypes.EStatType.Projectile_FlightType);

            // Counts as in combat only if the target has a combat participant that is in combat
            // and knowingly so; anything else counts as unaware.
            bool initialTargetIsInCombat = false;
            IParticipantCarrier initialTargetParticipant = initialTarget as IParticipantCarrier;
            if (initialTargetParticipant != null)
            {
                CombatParticipant combatParticipant = initialTargetParticipant.CombatParticipantProxy.CombatParticipant;
                if (combatParticipant != null && combatParticipant.IsInCombat)
                {
                    initialTargetIsInCombat = combatParticipant.KnowinglyInCombat;
                }
            }

            // A front throw at an unaware target makes it panic and spreads alarm to nearby
            // enemies.
            if (flightType == EProjectileFlightType.StickyBombFront && !initialTargetIsInCombat)
            {
                // One panic stack; OnBombExplode removes one stack for the same flight type.
                initialTarget.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.StickyBombPanic, 1));
                CharacterCondition condition = initialTarget.StateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
                // The payload must hold the target's position before ExternalChange enters the
                // panic state that reads it.
                StickyBombPanicConditionState.Payload stickyBombPanicPayload = condition.GetPayload<StickyBombPanicConditionState.Payload>(EStateType.CharacterCondition_StickyBombPanic);
                stickyBombPanicPayload.TargetPosition = initialTarget.Position;
                condition.ExternalChange(EStateType.CharacterCondition_StickyBombPanic, null);

                Vector3 bombExplosionPos = _payload.Projectile.Position;
                SimplePositionProvider bombPosProvider = new SimplePositionProvider(bombExplosionPos);

                // With a radius of 3, the crowd flees within 6 and enemies within 6 are confused,
                // matching the explosion's outer ring.
                float explosionRadius = GetEffectRadius(_assassin, _ruleStats);
                EffectsHelper.LetCrowdFleeFromBomb(bombExplosionPos, explosionRadius * PanicCrowdFleeRadiusFactor);

                IEnumerable<EnemyCharacter> enemies = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(bombExplosionPos, explosionRadius * PanicConfuseEnemiesRadiusFactor);
                // The cast truncates, so a non-whole product rounds down to a whole turn count.
                int confusedDurationTurns = (int)(_ruleStats.Get_int(StatTypes.EStatType.Rule_ConfusedDuration) * PanicConfusedDurationFactor);
                foreach (EnemyCharacter enemy in enemies)
                {
                    // The target already has its own panic state, and dying enemies are left
                    // alone.
                    if (enemy == initialTarget || CharacterHelper.GetDeadOrAboutToDie(enemy))
                    {
                        continue;
                    }

                    AlarmAndConfuseEnemy(bombPosProvider, enemy, confusedDurationTurns);
                }
            }

            // Value 0 serves as a counted marker; OnBombExplode removes one per explosion and
            // clears the icon only when none remain.
            initialTarget.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.StickyBomb, 0f));
            initialTarget.HeadIcon.IconAttachment.SetIcon(IconMaterial.ConditionStickyBomb, IconPriority);

            return null;
        }

        private static IEffectInstance OnBombExplode(IEffect _effect, AssassinCharacter _assassin, IBuffedStatsCollectionHandle _ruleStats, EntityId _targetEntityId, IEntityIdProjectileSkillPayload _payload)
        {
            // May be null if the target is gone; the blast still damages and alarms everyone
            // around it.
            Character initialTarget = _targetEntityId.TryGetEntity<Character>();
            Vector3 bombExplosionPos = _payload.Projectile.Position;
            SimplePositionProvider bombPosProvider = new SimplePositionProvider(bombExplosionPos);
            bool hitSomeone = false;
            bool hitSomeoneLethal = false;

            // The explosion visual is looked up by the guid held in the rule stats and spawned at
            // the bomb's position.
            string fxEntityGuid = _ruleStats.Get_String(StatTypes.EStatType.Rule_FxGuid);
            global::Database.GameID fxGameId = Main.Instance.GameDB.FindGameIdFromGuid(fxEntityGuid);
            global::Database.EffectHelper.SpawnEffectInWorld(fxGameId, bombExplosionPos);

            // calculate knockdown duration
            int knockdownDuration = _ruleStats.Get_int(StatTypes.EStatType.Rule_KnockdownDuration);
            // Scaled for hireling level; only the initial target is knocked down for this
            // duration, others get 0.
            knockdownDuration = RulesHelper.LinearHirelingLevelTurnCountProcessor2(_assassin, _ruleStats, knockdownDuration);

            // calculate effect radius
            float effectRadius = GetEffectRadius(_assassin, _ruleStats);
            // Squared radius lets distances be compared without square roots.
            float effectRadiusSquared = effectRadius * effectRadius;

            float effectionAgitateRadius = effectRadius * ExplosionRadiusFactor;

            // Gathers characters within the outer ring through the bomb-hit filter; the inner
            // damage ring is tested per enemy below.
            IEnumerable<Character> characters = LogicMain.EntityManager.CollectEntitiesInRadius<Character>(bombExplosionPos, effectionAgitateRadius, CharacterHelper.FilterBombHitCharacters);
            int confusedDurationTurns = _ruleStats.Get_int(StatTypes.EStatType.Rule_ConfusedDuration);
            foreach (Character character in characters)
            {
                EnemyCharacter enemyCharacter = character as EnemyCharacter;
                if (enemyCharacter != null)
                {
                    // The initial target is skipped here because it is handled after the loop.
                    if (enemyCharacter == initialTarget || CharacterHelper.GetDeadOrAboutToDie(enemyCharacter))
                    {
                        continue;
                    }

                    // Only enemies inside the inner radius are damaged and knocked back; those
                    // farther out are only alarmed and confused.
                    if (enemyCharacter.Position.DistanceSquared(bombExplosionPos) <= effectRadiusSquared)
                    {
                        hitSomeone = true;
                        CombatHelper.ApplySkillDamage(_assassin, _assassin, enemyCharacter, _ruleStats, EApplyDamageFlags.ApplyArmour | EApplyDamageFlags.ApplyGunpowder | EApplyDamageFlags.ApplyHirelingLevelScaling1 | EApplyDamageFlags.IsSkillOrigin);
                        EffectsHelper.CharacterBombHit(bombPosProvider, enemyCharacter, 0);
                    }

                    // hitSomeone stays set for the rest of the loop, so once any enemy has been
                    // damaged, any later enemy at zero health counts as lethal and is skipped for
                    // alarm.
                    if (hitSomeone && CharacterHelper.GetHasZeroHealth(enemyCharacter))
                    {
                        // kill token count
                        hitSomeoneLethal = true;
                        continue;
                    }

                    // don't heighten alert indirectly if respected enemy is dead or got damaged lethally
                    AlarmAndConfuseEnemy(bombPosProvider, enemyCharacter, confusedDurationTurns);

                    continue;
                }

                // Allied assassins inside the blast are knocked back; only the player takes
                // damage.
                if (character as AssassinCharacter != null)
                {
                    // Check if assassin could be hit by the bomb
                    if (!EffectsHelper.CanAssassinBeHitByBomb(bombPosProvider, effectRadiusSquared, character as AssassinCharacter))
                    {
                        continue;
                    }

                    // Give hit damage to player, but not to other assassins
                    if (character as PlayerCharacter != null)
                    {
                        CombatHelper.ApplySkillDamage(_assassin, _assassin, character, _ruleStats, EApplyDamageFlags.ApplyArmour | EApplyDamageFlags.ApplyGunpowder | EApplyDamageFlags.ApplyHirelingLevelScaling1 | EApplyDamageFlags.IsSkillOrigin);
                    }

                    // Knockback with zero knockdown, applied to every assassin that passed the hit
                    // check.
                    EffectsHelper.CharacterBombHit(bombPosProvider, character, 0);
                    continue;
                }

                // NPCs are handled by their own helper with the squared radius; characters of
                // other types get no effect.
                NpcCharacter npcCharacter = character as NpcCharacter;
                if (npcCharacter != null)
                {
                    EffectsHelper.CharacterBombHitSpecialNpc(bombPosProvider, effectRadiusSquared, npcCharacter);
                    continue;
                }
            }

            // The crowd flees using the outer ring, not the damage radius.
            EffectsHelper.LetCrowdFleeFromBomb(bombExplosionPos, effectionAgitateRadius);

            if (initialTarget != null)
            {
                EntityIcon iconAttachment = initialTarget.HeadIcon.IconAttachment;
                // Same flight type test as OnBombHit, so the panic stack is removed only when
                // OnBombHit added one.
                EProjectileFlightType flightType = (EProjectileFlightType)_payload.Projectile.EntityStats.Get_int(StatTypes.EStatType.Projectile_FlightType);
                if (flightType == EProjectileFlightType.StickyBombFront)
                {
                    initialTarget.Buffs.RemoveBuffs(EBuffType.StickyBombPanic, 1);
                }

                initialTarget.Buffs.RemoveBuffs(EBuffType.StickyBomb, 1);
                // Several bombs can stick to one target; the icon is cleared only when the last
                // StickyBomb stack is gone and the slot still shows the bomb icon.
                if (!initialTarget.Buffs.HasBuffs(EBuffType.StickyBomb) && iconAttachment.GetIcon(IconPriority) == IconMaterial.ConditionStickyBomb)
                {
                    iconAttachment.SetIcon(IconMaterial.Invalid, IconPriority);
                }

                // The initial target takes damage, knockdown, alarm and confusion regardless of
                // distance, unless already dead or dying.
                if (!CharacterHelper.GetDeadOrAboutToDie(initialTarget))
                {
                    CombatHelper.ApplySkillDamage(_assassin, _assassin, initialTarget, _ruleStats, EApplyDamageFlags.ApplyArmour | EApplyDamageFlags.ApplyGunpowder | EApplyDamageFlags.ApplyHirelingLevelScaling1 | EApplyDamageFlags.IsSkillOrigin);

                    EffectsHelper.CharacterBombHit(bombPosProvider, initialTarget, knockdownDuration);

                    EffectsHelper.CharacterAlarmed(bombPosProvider, initialTarget);
                    EffectsHelper.CharacterConfused(initialTarget, confusedDurationTurns);

                    hitSomeone = true;
                    hitSomeoneLethal |= CharacterHelper.GetHasZeroHealth(initialTarget);
                }
            }

            // One kill token increase per explosion, marked lethal if any damaged character
            // reached zero health.
            if (hitSomeone)
            {
                CombatHelper.IncreaseKillTokenCount(hitSomeoneLethal);
            }

            // Each explosion from a hireling counts one successful hireling attack in the mission
            // result.
            if (_assassin as HirelingCharacter != null)
            {
                LogicMain.MissionResult.IncreaseSuccessfullHirelingAttack();
            }

            return null;
        }

        /// <summary>
        /// Base radius from rule stats, scaled by hireling level; shared by OnBombHit and
        /// OnBombExplode so panic and explosion rings match.
        /// </summary>
        private static float GetEffectRadius(AssassinCharacter _assassin, IBuffedStatsCollectionHandle _ruleStats)
        {
            float effectRadius = _ruleStats.Get_float(StatTypes.EStatType.Rule_EffectRadius);
            effectRadius = (float)RulesHelper.LinearHirelingLevelValueProcessor3_float(_assassin, _ruleStats, effectRadius);
            return effectRadius;
        }

        /// <summary>
        /// Alarms the enemy toward the bomb position, then confuses it for the given number of
        /// turns.
        /// </summary>
        private static void AlarmAndConfuseEnemy(SimplePositionProvider _bombPos, EnemyCharacter _enemyCharacter, int _confusedDurationTurns)
        {
            EffectsHelper.CharacterAlarmed(_bombPos, _enemyCharacter);
            EffectsHelper.CharacterConfused(_enemyCharacter, _confusedDurationTurns);
        }
    }
    /// <summary>
    /// Stunning strike skill
    /// </summary>
    public class StunningStrikeRule : CombatSkillRuleBase
    {
        /// <summary>
        /// Builds a new parameter set on every read; the act side plays the stunning strike melee
        /// attack and the react side plays the victim's stun reaction or the die variant.
        /// </summary>
        public override SkillActBehaviour.IParams SkillParams
        {
            get
            {
                return new SkillActBehaviour.Params
                {
                    // REM: react params are also used when whole CT was interrupted by action (e.g action -> dash -> skill, then this will be used)
                    ActAnimation = new ActAnimation { AttackMelee = AttackMeleeType.StunningStrike, ActionUpperBody = ActionTypeUpperBody.Invalid, WaitForHash = AnimationStateMachineHashes.StateMachine_CombatAbilities },
                    ReactAnimation = new ReactAnimation { Reaction = ReactionType.StunningStrike, ReactionEvent = AnimatorEventType.ReactionStart, AttackMelee = AttackMeleeType.Invalid, ActionUpperBody = ActionTypeUpperBody.Invalid, WaitForHash = AnimationStateMachineHashes.StateMachine_StunStrikeReaction, ReactionDie = ReactionType.Die, AttackMeleeDie = AttackMeleeType.StunningStrike },
                };
            }
        }

        /// <summary>
        /// Every trigger is mandatory: the skill must be active, the idle delay passed, the payload
        /// target able to react to a stunning strike, and the combat target must match the payload.
        /// </summary>
        public StunningStrikeRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
            AddMandatoryTrigger(new CombatActiveSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner) { ActivityCondition = true });
            AddMandatoryTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, true));
            AddMandatoryTrigger(new CombatCanReactSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, CharacterCondition.EActionAllowed.StunningStrike));
            AddMandatoryTrigger(new CombatTargetMatchPayloadSkillTrigger<IEntityIdSkillPayload>(this));
            // Passes the rule as both the effect's owner and its targeting source.
            AddEffect(new CombatTargetedSkillEffect(this, this));

            // Applied on the Hit event: normal skill damage, a non-abortable stun buff built from
            // the rule's stats, and the victim's stun reaction entering the stunning strike
            // condition.
            BBList<IEffect> hitEffects = new BBList<IEffect>
            {
                new GeneralDamageSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EApplyDamageFlags.SkillNormal, true),
                new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, BuffHelpers.MakeStunningBuffGenerator(StatValueCollection)) { IsAbortable = false },
                new CombatReactSkillEffect(this, AnimatorEventType.Hit, true, CharacterCondition.EAnimAllowed.StunReaction, EStateType.CharacterCondition_StunningStrike)
            };

            // Applied on ReactionStart: the victim's reaction begins without a condition change,
            // and a nested wrapper waits for the later Hit event to apply hitEffects.
            BBList<IEffect> effects = new BBList<IEffect>
            {
                new CombatReactSkillEffect(this, AnimatorEventType.ReactionStart, false, CharacterCondition.EAnimAllowed.StunReaction, EStateType.Invalid),
                new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, hitEffects, false, AnimatorEventType.Hit)
            };

            // The outer wrapper waits for ReactionStart, so the effects chain runs ReactionStart
            // first, then Hit.
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, effects, true, AnimatorEventType.ReactionStart));
        }
    }
}
