/*
 * Works out each turn how well an NPC perceives its player target and stores the result as
 * detection stats. The stats helper casts the carrier's entity to NpcCharacter and passes it,
 * together with its player target, to UpdateDetectionStats. That method starts from FarAway and
 * only looks closer when the NPC is alive and the target is near enough. It records distance and
 * angles, then walks the ranges at indices 2, 1 and 0. A range passes either by audio distance or
 * by lying inside both view angles. While the NPC is not in combat, one raycast against static
 * colliders decides whether any range counts. Entry turns are recorded, and the range stat is
 * written back only when it changed.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib;
using SharedBaseLib.System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public class CharacterDetectionStatsHelper : GenericStatsHelper.StatsHelper<CharacterDetectionStatsHelper>
    {
        public CharacterDetectionStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_CharacterDetection, StatTypes.EStatType.__End_Immutable_CharacterDetection)
                  , new StatTypes.StatsRange()
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Computed_CharacterDetection, StatTypes.EStatType.__End_Computed_CharacterDetection))
        {
        }

        public override void UpdateComputedTurn(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , int _deltaTurns)
        {
            if(_instanceCarrier != null)
            {
                // The explicit cast throws InvalidCastException if the carrier's entity is not an
                // NpcCharacter; with a null carrier nothing is updated this turn.
                NpcCharacter entity = (NpcCharacter)_instanceCarrier.GameEntity;
                CharacterDetectionStatsComputationHelper.UpdateDetectionStats(entity, CharacterHelper.GetTargetAsPlayer(entity));
            }
        }
    }

    public static class CharacterDetectionStatsComputationHelper
    {
        /// <summary>
        /// The mask is read once from the static-collider preset in the static constructor and
        /// reused for every line-of-sight raycast.
        /// </summary>
        private static readonly int s_raycastLayerMask;

        static CharacterDetectionStatsComputationHelper()
        {
            s_raycastLayerMask = (int)Layers.StaticCollidersLayersMaskPreset;
        }

        public static void UpdateDetectionStats(NpcCharacter _entity, Character _target)
        {
            IStatValue currentDetectionRangeValue = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_Range);
            EDetectionRange detectionRange = (EDetectionRange)currentDetectionRangeValue.Value_int;
            // FarAway is what is stored when the NPC is dead, when the target lies outside the
            // outer distance, or when no range passes below.
            EDetectionRange newDetectionRange = EDetectionRange.FarAway;

            if (!CharacterHelper.GetIsDead(_entity))
            {
                Vector3 sourcePosition = CharacterHelper.GetHeadPosition(_entity);
                Vector3 targetPosition = CharacterHelper.GetHeadPosition(_target);
                Vector3 deltaPosition = targetPosition - sourcePosition;

                float distance = deltaPosition.magnitude;
                // DetectionDistances[2] is the outer gate, and index 2 is also where the loop
                // starts. When the stored range is already Close, the gate is skipped so that
                // distance and angles are still refreshed.
                if (detectionRange == EDetectionRange.Close
                || distance < _entity.NpcDefinition.Definition.DetectionDistances[2])
                {
                    IStatValue distanceValue = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_Distance);
                    IStatValue deltaAngleValue = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_DeltaAngle);
                    IStatValue deltaAngleVerticalValue = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_DeltaAngleVertical);

                    distanceValue.Value_float = distance;
                    // Mathf.DeltaAngle returns the shortest signed difference, between -180 and
                    // 180 degrees, from the NPC's yaw to the angle AngleZX gives for the offset;
                    // the check below compares its absolute value.
                    deltaAngleValue.Value_float = Mathf.DeltaAngle(_entity.Rotation.eulerAngles.y, deltaPosition.AngleZX());
                    // Height difference divided by straight-line distance is the sine of the
                    // elevation angle, so Asin turns it into degrees above or below the NPC's
                    // head.
                    float detectionVerticalArcfun = deltaPosition.y / distance;
                    deltaAngleVerticalValue.Value_float = Mathf.Asin(detectionVerticalArcfun) * Mathf.Rad2Deg;

                    // Both flags start from whether the NPC is already in combat. An NPC in combat
                    // skips the raycast, and every range that passes is accepted.
                    bool hasCheckedCombat = CharacterHelper.GetIsInCombat(_entity);
                    bool isInCombat = CharacterHelper.GetIsInCombat(_entity);
                    bool targetIsStalking = CharacterDetectionStatsComputationHelper.IsTargetStalking(_target);

                    // The loop visits indices 2, 1 and 0 in that order. Each accepted range
                    // overwrites newDetectionRange, so the last one accepted is the one kept.
                    for (int i = 2; i >= 0; --i)
                    {
                        EDetectionRange dr = (EDetectionRange)LogicConstants.DetectionRangeValues[i];

                        float closeRangeAudioDistance = CalcAudioDistance(_entity, _target, dr, targetIsStalking);
                        float rangeDistance = CalcRangeDistance(_entity, dr, targetIsStalking);
                        // Below Close the audio distance is 0, so for those ranges only the sight
                        // distance can keep the loop going.
                        if (distance > closeRangeAudioDistance && distance > rangeDistance)
                        {
                            break;
                        }

                        // Inside audio distance a range passes without any angle test. Otherwise
                        // the horizontal angle must be at most the limit, and the vertical angle
                        // strictly below its limit.
                        if (distance <= closeRangeAudioDistance
                            || ((Mathf.Abs(deltaAngleValue.Value_float) <= CalcDetectionAngle(_entity, dr))
                            && (Mathf.Abs(deltaAngleVerticalValue.Value_float) < CalcDetectionAngleVertical(_entity, dr))))
                        {
                            // The raycast happens at most once, at the first range that passes,
                            // because isInCombat is then set to true. It succeeds when nothing on
                            // the static layers lies on the segment between the two heads.
                            if (!isInCombat)
                            {
                                isInCombat = true;
                                Vector3 spos = sourcePosition;
                                Vector3 tpos = targetPosition;
                                Vector3 deltaP = tpos - spos;
                                hasCheckedCombat = !Physics.Raycast(spos, deltaP, deltaP.magnitude, s_raycastLayerMask);
                            }

                            // A blocked ray is found at the first passing range, before any range
                            // has been accepted, so an NPC not in combat whose line of sight is
                            // blocked ends at FarAway.
                            if (hasCheckedCombat)
                            {
                                newDetectionRange = dr;
                            }
                            else
                            {
                                // don't continue on conflicts with raycast
                                break;
                            }
                        }
                    }

                    // Relies on closer ranges having smaller enum values. The enter turn is the
                    // current turn only when coming in from farther out; staying inside keeps it.
                    if (newDetectionRange <= EDetectionRange.Normal)
                    {
                        IStatValue normalRangeEnterTurn = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_NormalRangeEnterTurn);
                        normalRangeEnterTurn.Value_int = detectionRange > EDetectionRange.Normal ? LogicMain.CurrentTurn : normalRangeEnterTurn.Value_int;
                        if (newDetectionRange == EDetectionRange.Close)
                        {
                            IStatValue closeRangeEnterTurn = _entity.EntityStats.GetStatValue(StatTypes.EStatType.Character_Detection_CloseRangeEnterTurn);
                            closeRangeEnterTurn.Value_int = detectionRange > EDetectionRange.Close ? LogicMain.CurrentTurn : closeRangeEnterTurn.Value_int;
                        }
                    }
                }
            }

            // The range stat is written only when the value actually changes.
            if (newDetectionRange != detectionRange)
            {
                currentDetectionRangeValue.Value_int = (int)newDetectionRange;
            }
        }

        /// <summary>
        /// Both angle limits come from per-NPC definition arrays indexed by the range's integer
        /// value.
        /// </summary>
        public static float CalcDetectionAngle(NpcCharacter _entity, EDetectionRange _detectionRange)
        {
            return _entity.NpcDefinition.Definition.DetectionAngles[(int)_detectionRange];
        }

        public static float CalcDetectionAngleVertical(NpcCharacter _entity, EDetectionRange _detectionRange)
        {
            return _entity.NpcDefinition.Definition.DetectionAnglesVertical[(int)_detectionRange];
        }

        /// <summary>
        /// While the target is stalking, the Close range uses CloseRangeDistanceStalking in place
        /// of the regular array entry.
        /// </summary>
        public static float CalcRangeDistance(NpcCharacter _entity, EDetectionRange _detectionRange, bool _targetIsStalking)
        {
            float rangeDistance = _entity.NpcDefinition.Definition.DetectionDistances[(int)_detectionRange];
            if (_targetIsStalking && _detectionRange == EDetectionRange.Close)
            {
                rangeDistance = _entity.NpcDefinition.Definition.CloseRangeDistanceStalking;
            }
            return rangeDistance;
        }

        /// <summary>
        /// Audio detection only exists for Close. The result is CloseRangeAudioDistance times a
        /// factor that depends on what the target is doing, and the factor is 1 when nothing below
        /// matches.
        /// </summary>
        public static float CalcAudioDistance(NpcCharacter _entity, Assets.Scripts.Mission.Logic.Entities.Character _target, EDetectionRange _detectionRange, bool _targetIsStalking)
        {
            if (_detectionRange != EDetectionRange.Close)
            {
                return 0f;
            }

            EInteractionReason interactionReason = EInteractionReason.Invalid;
            // The target is dereferenced here, so it must be non-null. Its registered interaction
            // takes priority; the assassin's main state is only consulted when none is registered.
            IPlayerAlertlevelCarrier targetPlayerAlertlevelCarrier = _target.StateMachines as IPlayerAlertlevelCarrier;
            if (targetPlayerAlertlevelCarrier != null)
            {
                interactionReason = targetPlayerAlertlevelCarrier.PlayerAlertLevel.RegisteredInteraction;
            }

            if (interactionReason == EInteractionReason.Invalid)
            {
                AssassinCharacter assassinCharacter = _target as AssassinCharacter;
                if (assassinCharacter != null)
                {
                    switch (assassinCharacter.AssassinCharacterStateMachines.PlayerMain.CurrentStateType)
                    {
                        case EStateType.CombatCharacterMain_Combat:
                            interactionReason = EInteractionReason.Combat;
                            break;
                        case EStateType.PlayerMain_AssassinationLeap:
                            interactionReason = EInteractionReason.AssassinationLeap;
                            break;
                        case EStateType.PlayerMain_AssassinationStealth:
                            interactionReason = EInteractionReason.AssassinationStealth;
                            break;
                        case EStateType.PlayerMain_AssassinationAir:
                            interactionReason = EInteractionReason.AssassinationAir;
                            break;
                    }
                }
            }


            float rangeFactor = 1f;
            switch (interactionReason)
            {
                case EInteractionReason.AssassinationLeap:
                case EInteractionReason.AssassinationAir:
                    rangeFactor = _entity.NpcDefinition.Definition.CloseRangeFactorStrikingAssasination;
                    break;
                case EInteractionReason.AssassinationStealth:
                case EInteractionReason.AssassinationStealthFallback:
                    // A stealth assassination performed while stalking keeps the factor at 1, and
                    // the stalking factor from the default branch is not used in that case.
                    if (!CharacterDetectionStatsComputationHelper.IsTargetStalking(_target))
                    {
                        rangeFactor = _entity.NpcDefinition.Definition.CloseRangeFactorStealthAssasination;
                    }
                    break;
                case EInteractionReason.Combat:
                    rangeFactor = _entity.NpcDefinition.Definition.CloseRangeFactorCombat;
                    break;
                default:
                    // The default branch covers Invalid and every other reason. It relies on the
                    // caller's stalking flag, whereas the stealth branch above asks
                    // IsTargetStalking again.
                    if (_targetIsStalking)
                    {
                        rangeFactor = _entity.NpcDefinition.Definition.CloseRangeFactorStalking;
                    }
                    break;
            }
            return rangeFactor * _entity.NpcDefinition.Definition.CloseRangeAudioDistance;
        }

        /// <summary>
        /// Only an AssassinCharacter can be stalking; any other target, or a null one, gives false.
        /// </summary>
        public static bool IsTargetStalking(Assets.Scripts.Mission.Logic.Entities.Character _target)
        {
            AssassinCharacter assassinCharacter = _target as AssassinCharacter;
            return assassinCharacter != null && assassinCharacter.GetIsStalking();
        }

    }
}
