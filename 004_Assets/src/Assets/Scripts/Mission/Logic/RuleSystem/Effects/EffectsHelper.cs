/*
 * Stateless helpers used by rule effects to act on characters: knockdown, sand, hit and bomb
 * reactions, alarm, buffs such as confusion, stun, bleeding, silence and blindness, plus crowd
 * fleeing and knife-hit audio. The bomb helpers decide between a parkour cancel, a knockdown or a
 * plain hit from health, parkour state and attachment. CollectBestTargetCharacters picks extra
 * throw targets inside a cone using a shared static scratch list. The predicates rely on the
 * numeric order of awareness states through AwarenessPredicateInternal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;
using Assets.Scripts.Crowd;
using Assets.Scripts.Audio;
using SolraDor.Messenger;
using Assets.Scripts.Engine;
using Assets.Scripts.Animation;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.UI;
using static Assets.Scripts.Mission.Helpers;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public static class EffectsHelper
    {
        /// <summary>
        /// Scratch list reused by CollectBestTargetCharacters; it is cleared at the start of each
        /// selection, so its contents are meaningful only during one call.
        /// </summary>
        private static readonly BBList<Target> Targets = new BBList<Target>(10);


        public static void CharacterKnockdown(IPositionProvider _source, Character _target, int _knockdownTurns = 0)
        {
            // Only a positive turn count adds a knockdown buff; the condition change below is
            // attempted either way.
            if (_knockdownTurns > 0)
            {
                IBuff knockDownBuff = new AdditiveNumberBuff(UI.LogicInterface.EBuffType.Knockdowned, _knockdownTurns);
                _target.Buffs.AddBuff(knockDownBuff);  // causes Character.OnRuleEffectInstanceCreated to execute eventually
            }

            // A detached target, or one whose base animation layer is not already playing the
            // knockdown task, gets the condition change; an attached target already knocked down
            // only receives the buff.
            if (!_target.IsAttached
                || _target.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.Knockdowned)
            {
                AnimationTaskKnockdowned.Parameters parameters = new AnimationTaskKnockdowned.Parameters
                {
                    Source = _source,
                    Target = _target
                };
                CharacterCondition condition = Engine.Helpers.Cast<ICharacterConditionCarrier>(_target.StateMachines).CharacterCondition;
                condition.ExternalChange(EStateType.CharacterCondition_Knockdowned, parameters);
            }
        }


        public static void CharacterSanded(Character _target, int _sandTurns = 0)
        {
            if (_sandTurns > 0)
            {
                IBuff sandBuff = new AdditiveNumberBuff(UI.LogicInterface.EBuffType.Sanded, _sandTurns);
                _target.Buffs.AddBuff(sandBuff);
            }

            CharacterCondition condition = Engine.Helpers.Cast<ICharacterConditionCarrier>(_target.StateMachines).CharacterCondition;
            // The condition change is requested even when _sandTurns is zero, so a caller can
            // trigger the sanded state without adding a buff.
            condition.ExternalChange(EStateType.CharacterCondition_Sanded, null);  // no hard reswitch if already sanded
        }

        private class Target
        {
            public EnemyCharacter Enemy { get; set; }
            public float Dot { get; set; }
        }
        public static void CharacterHit(IPositionProvider _source, Character _target)
        {
            // Detached characters have no animation controller to play a hit on, so nothing
            // happens.
            if (!_target.IsAttached)
            {
                return;
            }
            AnimationTaskManager taskManager = _target.UnityComponentCache.AnimationController.TaskManager;
            taskManager.CreateAnimationTaskGetHit(_source, AttackMeleeType.Invalid);
        }

        /// <summary>
        /// Call this _before_ anything that may abort CurrentTaskType as otherwise
        /// we lose the knowledge that the character was in a parcour task and hence
        /// miss the parcour-cancellation-event
        /// </summary>
        public static void CharacterBombHit(IPositionProvider _source, Character _target, int _knockdownTurns = 0)
        {
            // Read once up front because it decides both the parkour cancel type and, for a target
            // not in parkour, a knockdown of Max(_knockdownTurns, 10) turns: 0 turns gives 10, 15
            // gives 15.
            bool wasHitDead = CharacterHelper.GetHasZeroHealth(_target);

            // Parkour is detected either from logic state or, for attached characters, from the
            // running base-layer animation task.
            if (CharacterHelper.GetIsInParcour(_target)
                || (_target.IsAttached && _target.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base).IsParkourTask()))
            {
                ParcourCancelEvent.ECancelType cancelType = wasHitDead ? ParcourCancelEvent.ECancelType.Die : ParcourCancelEvent.ECancelType.Hit;
                Messenger.Instance.Broadcast(new ParcourCancelEvent(_target.Id, cancelType), SendMode.NoListenerRequired);
                // A target killed during parkour gets an immediate knockdown animation with no
                // source, and no knockdown buff.
                if (wasHitDead)
                {
                    AnimationTaskManager taskManager = _target.UnityComponentCache.AnimationController.TaskManager;
                    taskManager.CreateAnimationTaskKnockdowned(null, _target, false, false);
                }
            }
            else if (wasHitDead || _knockdownTurns > 0)
            {
                //the longer (10) applies; allows to be overridden for bombs that otherwise would not apply
                CharacterKnockdown(_source, _target, Mathf.Max(_knockdownTurns, 10));
            }
            else
            {
                // Living targets with no knockdown turns only play a get-hit animation.
                CharacterHit(_source, _target);
            }
        }

        /// <summary>
        /// Helper function used for the Bomb Object interaction.
        /// </summary>
        public static bool CanAssassinBeHitByBomb(IPositionProvider _bomb, float _explosionRadiusSqr, AssassinCharacter _target)
        {
            // Squared distances avoid a square root; a target exactly at the radius counts as
            // outside.
            if (VectorExtensions.DistanceSquared(_target.Position, _bomb.Position) >= _explosionRadiusSqr)
            {
                return false;  // not even near
            }

            if (CharacterHelper.GetDeadOrAboutToDie(_target))
            {
                return false;  // already dead
            }


            // Any one of these states lets the assassin escape the bomb.
            if (_target.GetIsInParcour() || _target.GetIsImmortal() || _target.GetIsInObjectInteraction() || _target.GetIsHidingInObject() || _target.GetIsStalking())
            {
                return false;  // If he is in this state, he is allowed to let the bomb glide by...
            }

            return true;  // otherwise no parry -> he is hit
        }


        public static void CharacterBombHitSpecialNpc(IPositionProvider _source, float _explosionRadiusSqr, Character _target)
        {
            // Very important!!! Notify CrowdCharacters about bomb explosion:
            CrowdCharacter crowdCharacter = _target as CrowdCharacter;
            // The flee flags are set before the distance check, so every crowd character passed in
            // learns about the explosion, even when outside the radius.
            if (crowdCharacter != null)  // Also applies for InteractionCharacter which extends CrowdCharacter
            {
                crowdCharacter.NpcStats.Set_bool(EStatType.Npc_DidSeeBombExplosion, true);
                crowdCharacter.NpcStats.Set_Vector3(EStatType.Npc_FleeSourcePosition, _source.Position);
            }


            // Punishment for being too close to the explosion itself regardless whether alive or dead:
            if (VectorExtensions.DistanceSquared(_target.Position, _source.Position) >= _explosionRadiusSqr)
            {
                // Past this point only characters inside the explosion radius are affected.
                return;  // not even near -> bomb had time to flee before the explosion
            }

            // Other characters are only punished by the explosion
            // if there is living being that originated the throw.
            // Yet, the animations are currently set to looping.
            // This means that characters never escape the attached state,
            // hence IsAttached indirectly checks for a living thrower.
            if (!_target.IsAttached)
            {
                return;
            }

            // Interaction characters are knocked down only while idle with no state change
            // scheduled; other states leave them untouched.
            if (_target is InteractionCharacter)
            {
                InteractionCharacterMain main =
                    Engine.Helpers.Cast<InteractionCharacter>(_target).InteractionCharacterStateMachines.InteractionCharacterMain;

                if (main.ScheduledStateType != EStateType.Invalid ||
                    main.CurrentStateType != EStateType.CharacterInteractionMain_Idle)
                {
                    return;  // workaround for interaction protocol -> should be interrupted instead; check CharacterInteractionMain's comments!
                }
                _target.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskKnockdowned(_source, _target, false, true);  // no replay needed after the explosion
            }
            else if (_target is CrowdCharacter)
            {
                // Plain crowd characters get a two-turn knockdown buff plus the knockdown
                // condition; non-crowd characters get nothing here.
                CharacterKnockdown(_source, _target, 2);
            }
        }


        public static void CharacterAlarmed(IPositionProvider _source, Character _target)
        {
            // Forwards the source position to the overload that takes a position.
            Vector3 pos = _source.Position;
            CharacterAlarmed(pos, _target);
        }


        public static void CharacterAlarmed(Vector3 _sourcePos, Character _target)
        {
            // NOTE: this is a convenience method for now. Rework it if we want full support for ranks!
            EnemyCharacter target = _target as EnemyCharacter;
            // _target must be an EnemyCharacter; any other type makes the cast yield null and this
            // access throws.
            CharacterAwareness stateMachine = target.EnemyCharacterStateMachines.CharacterAwareness;

            CharacterAwareness.AlarmedState.AlarmedPayload payload =
                stateMachine.GetPayload<CharacterAwareness.AlarmedState.AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
            // The last known position is updated even when the state change below is skipped.
            payload.UpdateLastKnownPosition(target, _sourcePos);

            // because we want to know it _now_
            if (AwarenessPredicateInternal(target, EStateType.CharacterAwareness_Alarmed))
            {
                // Forced only when the current awareness state sorts below Alarmed, so an alarmed
                // or higher state is not re-entered.
                stateMachine.ScheduleStateChangeForced(EStateType.CharacterAwareness_Alarmed);
            }
        }

        public static void CharacterConfused(Character _target, int _confusedDuration)
        {
            _target.Buffs.AddBuff(new AdditiveNumberBuff(UI.LogicInterface.EBuffType.Confused, _confusedDuration));
        }

        public static void CharacterBlackjacked(Character _target, int _stunDuration)
        {
            _target.Buffs.AddBuff(new AdditiveNumberBuff(UI.LogicInterface.EBuffType.Stunned, _stunDuration));
            Engine.Helpers.Cast<ICharacterConditionCarrier>(_target.CharacterStateMachines).CharacterCondition.ExternalChange(EStateType.CharacterCondition_Blackjacked, null);
        }

        public static void CharacterBleeding(Character _target, int _duration, int _interval, float _amount)
        {
            // A non-positive duration or amount adds no buff.
            if (_duration <= 0
                || _amount <= 0)
            {
                return;
            }

            // The interval and absolute amount go straight into the buff for the given finite
            // duration.
            _target.Buffs.AddBuff(new AdditiveNumberBuff(UI.LogicInterface.EBuffType.Bleeding, EBuffDurationType.Finite, _duration, _interval, _amount));
        }

        public static void CharacterBleedingRelative(Character _target, int _duration, int _interval, float _amountRelative)
        {
            if (_duration <= 0
                || _amountRelative <= 0)
            {
                return;
            }

            // Same guard and buff shape as CharacterBleeding, but the amount is stored under the
            // relative bleeding type.
            _target.Buffs.AddBuff(new AdditiveNumberBuff(UI.LogicInterface.EBuffType.BleedingRelative, EBuffDurationType.Finite, _duration, _interval, _amountRelative));
        }


        #region Predicates

        /// <summary>
        /// Returns false when the effect has no target, the target is not a living enemy, or its
        /// awareness is already Alarmed or higher.
        /// </summary>
        public static bool TargetNotAlarmedPredicate(IEffect _effect, IRulesCarrier _entity)
        {
            ITargetEffect targetEffect = _effect as ITargetEffect;
            if (targetEffect == null)
            {
                return false;
            }

            EnemyCharacter target = targetEffect.TargetEntityId.TryGetEntity<EnemyCharacter>();
            if (target == null
                || CharacterHelper.GetIsDead(target))
            {
                return false; // broken rule
            }

            return AwarenessPredicateInternal(target, EStateType.CharacterAwareness_Alarmed);
        }


        /// <summary>
        /// Lenient by default: true when the effect has no target, the target cannot take part in
        /// combat, or it is not currently fighting.
        /// </summary>
        public static bool TargetNotInCombatPredicate(IEffect _effect, IRulesCarrier _entity)  // negated true positive is okay here
        {
            ITargetEffect targetEffect = _effect as ITargetEffect;
            if (targetEffect == null)
            {
                return true;
            }

            IParticipantCarrier target = targetEffect.TargetEntityId.TryGetEntity<IParticipantCarrier>();
            // Characters have a few scripted fights against unnamed/undefined combat partners in some levels,
            // plus players may account this feature against those guys:
            return target == null || !target.CombatParticipantProxy.IsInCombat;
        }


        public static void CharacterSilence(Character _target, int _silenceDuration)
        {
            // A non-positive duration adds no buff.
            if (_silenceDuration <= 0)
            {
                return;
            }
            _target.Buffs.AddBuff(new BooleanOrBuff(UI.LogicInterface.EBuffType.Silenced, _silenceDuration, true));
        }


        public static void CharacterBlinded(Character _target, int _blindDuration, int _blindStartDelay = 0)
        {
            if (_blindDuration <= 0)
            {
                return;
            }
            //EBuffType.Blinded has no specific visual representation yet, but its preparation is advised
            _target.Buffs.AddBuff(new MinimumNumberBuff(UI.LogicInterface.EBuffType.Blinded, EBuffDurationType.Finite, _blindDuration, 0, 0f, _blindStartDelay));

            // Both buffs share the same duration and start delay, so the Blinded marker and the
            // dodge chance buff start and end together.
            _target.Buffs.AddBuff(new MaximumNumberBuff(EStatType.Character_Conflict_DodgeChance, EBuffDurationType.Finite, _blindDuration, 0, 1f, _blindStartDelay));
        }

        /// <summary>
        /// Returns the primary target first, then up to Rule_ThrowTargets minus one other enemies
        /// inside Rule_ThrowRange and inside a cone of Rule_ThrowAngle degrees centred on the
        /// primary target, ordered by how closely they line up. Example: with ThrowTargets 3 and
        /// candidate dots 0.9, 0.8, 0.95, the result is the primary, then 0.95, then 0.9.
        /// </summary>
        public static BBList<EnemyCharacter> CollectBestTargetCharacters(AssassinCharacter _assassin,
                                                                         EntityId _targetId,
                                                                         IBuffedStatsCollectionHandle _stats)
        {
            // The count includes the primary target, which is always added even when the stat is
            // zero or less.
            int maxTargetsLeft = _stats.Get_int(EStatType.Rule_ThrowTargets);
            var ret = new BBList<EnemyCharacter>(maxTargetsLeft);
            EnemyCharacter targetCharacter = _targetId.GetEntity<EnemyCharacter>();
            ret.Add(targetCharacter);
            --maxTargetsLeft;

            if (maxTargetsLeft <= 0)
            {
                return ret;
            }

            Targets.ClearIfNotEmpty();
            float maxDistance = _stats.Get_float(EStatType.Rule_ThrowRange);
            float maxAngle = _stats.Get_float(EStatType.Rule_ThrowAngle);
            // Half the cone angle is compared through its cosine: ThrowAngle 90 gives cos 45° ≈
            // 0.707, so a candidate needs a dot of at least 0.707.
            float cosHalfTheta = Mathf.Cos(maxAngle * Mathf.Deg2Rad * 0.5f);

            Vector3 assassinPos = _assassin.Position;
            Vector3 targetPos = targetCharacter.Position;
            Vector3 assassinTargetDir = targetPos - assassinPos;
            // Directions are flattened to the horizontal plane so height differences do not affect
            // the angle.
            assassinTargetDir.y = 0f;
            float assassinTargetDirSqrMagnitude = assassinTargetDir.magnitude;

            // When the primary target stands almost on the assassin, the assassin's facing is used
            // as the cone axis.
            if (assassinTargetDirSqrMagnitude > 0.0001f)
            {
                assassinTargetDir /= assassinTargetDirSqrMagnitude;
            }
            else
            {
                assassinTargetDir = _assassin.UnityComponentCache.Transform.forward;
            }
            IEnumerable<EnemyCharacter> characterEnumerable = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(assassinPos, maxDistance);
            foreach (EnemyCharacter character in characterEnumerable)
            {
                if (character == targetCharacter) continue;  // already hit

                // Dead or dying, parkouring and disguised enemies are never extra targets.
                if (CharacterHelper.GetDeadOrAboutToDie(character)
                    || CharacterHelper.GetIsInParcour(character)
                    || CharacterHelper.GetIsDisguised(character))  // the latter --> FT:RB81662
                {
                    continue;
                }

                Vector3 dir = character.Position - assassinPos;
                dir.y = 0f;
                assassinTargetDirSqrMagnitude = dir.magnitude;

                if (assassinTargetDirSqrMagnitude <= 0.0001f)
                {
                    continue; // eh... this is suspicious, just forget about this target.
                }
                dir /= assassinTargetDirSqrMagnitude;

                // Both vectors are unit length, so the dot is the cosine of the angle between
                // them.
                float dot = Vector3.Dot(assassinTargetDir, dir);

                if (dot < cosHalfTheta)
                {
                    continue; // not within wanted angle.
                }

                Targets.Add(new Target
                {
                    Enemy = character,
                    Dot = dot
                });
            }


            // select the n best targets
            while (maxTargetsLeft > 0)
            {
                // Starts below every possible cosine in [-1, 1], so any remaining candidate beats
                // it.
                float best = -2f;
                int bestIdx = -1;

                for (int i = 0; i < Targets.Count; i++)
                {
                    float dot = Targets[i].Dot;
                    // With equal dots the earliest candidate wins, since later ties fail the
                    // strict comparison.
                    if (dot <= best)
                    {
                        continue;
                    }

                    best = dot;
                    bestIdx = i;
                }

                // No candidates remain, so fewer than the requested targets are returned.
                if (bestIdx < 0)
                {
                    break;
                }

                maxTargetsLeft--;
                ret.Add(Targets[bestIdx].Enemy);
                // The picked entry is replaced with a float.MinValue dot, which is never above
                // best, so it cannot be picked again.
                Targets[bestIdx] = new Target { Dot = float.MinValue };
            }

            return ret;
        }

        public static void LetCrowdFleeFromBomb(Vector3 _bombPosition, float _fleeRadius)
        {
            Crowd.Crowd crowd = Crowd.Crowd.Instance;
            // Registers a fleeing hotspot at the bomb with zero dynamic weight that ends 10 units
            // after the current logic time.
            var hotspotData = new CrowdHotspotData();

            hotspotData.Position = _bombPosition;
            hotspotData.DynamicWeight = 0.0f;
            hotspotData.EndTime = LogicMain.CurrentTime + 10.0f;
            hotspotData.Radius = _fleeRadius;
            hotspotData.Flee = true;

            crowd.AddHotspot(hotspotData);
        }

        private static bool AwarenessPredicateInternal(EnemyCharacter _target, EStateType _characterAwarenessState)
        {
            EStateType currentAwarenessState = _target.EnemyCharacterStateMachines.CharacterAwareness.CurrentStateType;
            // Relies on the declaration order of EStateType: true when the current awareness state
            // sorts before the given one.
            return (currentAwarenessState < _characterAwarenessState);
        }

        #endregion

        // if there are more than one KnifeHitted effects at once, the only first one will play sound, we can't control it now(order of effects instances is random)
        public static void AudioOnKnifeHit(EntityId _targetEntityId)
        {
            // Unknown or removed entities play no sound.
            Character target = _targetEntityId.TryGetEntity<Character>();
            if (target != null)
            {
                global::Database.HumanoidDef database = Main.SafeGameDb.GetItem<global::Database.HumanoidDef>(target.CharacterDefinition.Definition.HumanoidGameID);
                // Without a humanoid definition, the light leather armor sound is used.
                var type = database != null ? database.ArmorType : global::Database.HumanoidDef.EArmorType.LightLeather;
                IAudioHandle hit = CombatController.Instance.AudioController.GetHandle(EAudioWeaponType.Stab, type);
                EntityWrapperComponent wrapper = _targetEntityId.GameEntity.Wrapper;
                // The stab sound is skipped when the controller has no handle for this armor type,
                // but the voice line below still plays.
                if (hit != null)
                {
                    hit.Load();
                    // Plays on the target's AudioSource when the entity has a wrapper, otherwise
                    // without one.
                    hit.Play(false, wrapper != null ? wrapper.GetComponent<AudioSource>() : null);
                }

                IAudioHandle hitmale = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_vo_enemy_takehit,
                                                                          ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
                hitmale.Load();
                hitmale.Play(false, wrapper != null ? wrapper.GetComponent<AudioSource>() : null);
            }
        }
    }
}
