/*
 * Answers yes/no questions about one NPC for its behavior tree. It reads the character's condition
 * and awareness state machines, its patrol's victim component, its buffs and the main camera. The
 * character comes from the runtime data set through Prepare on the base class, so the queries only
 * work after Prepare has run. Several distraction conditions are filtered through
 * InCombatOrExposedInClosedRange, which asks the shared combat and target knowledge. Victim
 * queries go through GetVictim, which picks the threatened NPC when this one is threatening
 * someone and otherwise the NPC itself.
 */
namespace Assets.Scripts.Mission.AI.Knowledge
{
    using global::System;
    using Actions;
    using Actions.Parameters;
    using BehaviorLibrary.Components;
    using Engine;
    using Logic;
    using Logic.Components;
    using Logic.Entities;
    using static Logic.Entities.EntityTypes;
    using static Logic.Stats.StatTypes;
    using Logic.StateMachines;
    using Logic.States;
    using Assets.Scripts.Mission.Logic.Stats;
	using Motion;
	using NpcBehavior;
	using UI.LogicInterface;
   	using UnityEngine;
    using SharedBaseLib.System;
    using Patrol = global::Assets.Scripts.Mission.Logic.Entities.Patrol;

	public class CommonKnowledge : NpcBehaviorComponent
	{
        public CommonKnowledge(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder)
        {
        }

        public bool IsAttached()
        {
            return NpcCharacter.IsAttached;
        }
        
        public bool CanActCommon()
        {
            // Goes through the shared knowledge container rather than this instance's own methods.
            // The && chain short-circuits, so a dead, unconscious or fighting NPC, or one whose
            // target is dead, fails before the patrol null check is reached.
            return !NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.IsDead() &&
				!NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.IsUnconscious() &&
				!NpcTreeHolder.NpcDelegateHolder.Knowledge.CombatKnowledge.InCombat() &&
                !NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetDead() &&
                NpcCharacter.Patrol != null;
        }

        public bool IsEnemy()
        {
            return NpcCharacter.Type == EType.EnemyCharacter;
        }

        public bool IsDead()
        {
            return NpcCharacter.GetDeadOrAboutToDie();
        }

        public bool IsUnconscious()
        {
            return NpcCharacter.GetIsUnconscious();
        }

        public bool IsSeducing()
        {
            return NpcCharacter.Patrol.IsSeducing();
        }

        public bool IsDisguised()
        {
            return NpcCharacter.GetIsDisguised();
        }

        public bool IsInNormalCondition()
        {
            return IsInCondition(EStateType.CharacterCondition_Normal);
        }

        public bool IsJackBoxed()
        {
            // Jack-boxed only counts while there is no active combat and no alarmed close-range
            // sighting of an unhidden target. Seduced, greedy and sweet-music use the same filter,
            // while the confused, sticky-bomb panic and threatening checks report the raw
            // condition.
            return IsInCondition(EStateType.CharacterCondition_JackBoxed) &&
                   !InCombatOrExposedInClosedRange();
        }

        public bool IsSeduced()
        {
            return IsInCondition(EStateType.CharacterCondition_Seduced) &&
                   !InCombatOrExposedInClosedRange();
        }

        public bool IsGreedy()
        {
            return IsInCondition(EStateType.CharacterCondition_Greedy) &&
                   !InCombatOrExposedInClosedRange();
        }
        
        public bool IsConfused()
        {
            return IsInCondition(EStateType.CharacterCondition_Confused);
        }

        public bool IsLuredBySweetMusic()
        {
            return IsInCondition(EStateType.CharacterCondition_LuredBySweetMusic) &&
                   !InCombatOrExposedInClosedRange();
        }

        public bool IsStickyBombPaniced()
        {
            return IsInCondition(EStateType.CharacterCondition_StickyBombPanic);
        }

        public bool IsThreateningVictim()
        {
            return IsInCondition(EStateType.CharacterCondition_ThreateningVictim);
        }

        public bool IsVictimThreatened()
        {
            // GetVictim returns the threatened NPC when this one holds a ThreateningVictim
            // condition with an NPC target, and otherwise this NPC, so the check works from either
            // side; the chosen NPC must have a patrol.
            var victim = GetVictim().Patrol;
            var victimComponent = victim.VictimComponent;
            var escortComponent = victim.EscortComponent;
            // Threatened when the victim component exists and either reports threatening enemies
            // or has an escort component with ResumeRunning set; an NPC without a victim component
            // gives false.
            var areEnemiesThreatening = victimComponent != null && (victimComponent.AreEnemiesThreatening ||
                 // threatening an escort usually means it's running
                 (escortComponent != null && escortComponent.ResumeRunning));
            return areEnemiesThreatening;
        }

        public bool IsThreateningFinalized()
        {
            var victim = GetVictim().Patrol.VictimComponent;
            return victim != null && victim.ThreateningFinished;
        }

        public bool IsVictimAttacked()
        {
            var victim = GetVictim().Patrol.VictimComponent;
            return victim != null && victim.IsVictimAttacked;
        }

        public bool IsVictimHit()
        {
            var victim = GetVictim().Patrol.VictimComponent;
            return victim != null && victim.IsVictimHit;
        }

        public bool HasArrivedAtVictim()
        {
            var victim = GetVictim().Patrol;
            var victimComponent = victim.VictimComponent;
            // Arrival is asked per character, keyed by this NPC's id, so several arriving
            // characters can be tracked separately.
            var arrived = victimComponent != null && victimComponent.HasArrived(NpcCharacter.Id);
            return arrived;
        }

        public bool IsFleeingFromCombat()
        {
            return IsFleeingFromCombat(FleeingConditionState.Reason.Fleeing);
        }

        public bool IsWalkingFromCombat()
        {
            return IsFleeingFromCombat(FleeingConditionState.Reason.WalkFromCombat);
        }

        /// <summary>
        /// Shared by the fleeing and walk-from-combat checks. The payload is read only while the
        /// current condition is Fleeing, and its reason must then match the requested one. Any
        /// other condition, or state machines without a condition carrier, gives false.
        /// </summary>
        bool IsFleeingFromCombat(FleeingConditionState.Reason _reason)
        {
            var stateMachines = NpcCharacter.CharacterStateMachines as ICharacterConditionCarrier;
            if (stateMachines == null ||
                stateMachines.CharacterCondition.CurrentStateType != EStateType.CharacterCondition_Fleeing)
            {
                return false;
            }

            var payload = stateMachines.CharacterCondition.GetPayload<FleeingConditionState.Payload>(EStateType.CharacterCondition_Fleeing);
            return (payload.Reason == _reason);
        }

        public bool IsFleeingFromCombatViral()
        {
            // Only the first Fleeing buff in SortedBuffs is looked at, then the loop stops. Each
            // turn counts as 0.1 of duration: with the buff started at turn 70 and the current
            // turn 100, the duration is 3.0, and the result is true only if the game definition's
            // viral duration is above 3.0. With no Fleeing buff the result stays false.
            var value = false;
            var maxDuration = LogicMain.GameDefinition.EnemyFleeFromCombatViralDuration;
            var buffs = NpcCharacter.Buffs;
            var buffCount = buffs.SortedBuffs.Count;
            for (int i = 0; i < buffCount; i++)
            {
                var buff = buffs.SortedBuffs[i];
                if (buff.Type != EBuffType.Fleeing)
                    continue;

                var currentTurn = LogicMain.CurrentTurn;
                var turns = currentTurn - buff.StartTurn;
                const float turnTime = 0.1f;
                var duration = turnTime * turns;
                value = duration < maxDuration;
                break;
            }
            return value;
        }

        bool IsInCondition(EStateType _condition)
        {
            // Characters whose state machines don't implement ICharacterConditionCarrier are never
            // reported in any condition.
            var stateMachines = NpcCharacter.CharacterStateMachines as ICharacterConditionCarrier;
            return stateMachines != null && stateMachines.CharacterCondition.CurrentStateType == _condition;
        }

        public bool IsCaptured()
        {
            return IsInCondition(EStateType.CharacterCondition_Captured);
        }
        
        public bool IsFleeingFromCapture()
        {
            // True only for a captured NPC that has a patrol whose Interaction_Triggered stat is
            // set; a missing patrol gives false.
            bool fleeing = false;
            if (IsCaptured())
            {
                Patrol patrol    = this.NpcCharacter.Patrol;
                if (patrol != null)
                {
                    fleeing = patrol.PatrolStats.Get_bool(EStatType.Interaction_Triggered);
                }
            }
            return fleeing;
        }

        public bool IsSilenced()
        {
            // Only enemy characters can be silenced; any other NPC type gives false.
            var npc = NpcCharacter as EnemyCharacter;
            return npc != null && npc.GetIsSilenced();
        }
        
        public bool IsApproachedToBeAssasinated()
        {
            return NpcCharacter.GetIsApproachedToBeAssasinated();
        }
        
        public bool IsInInteractionCharacterMainState(IParameterContainer _stateMachineParameters)
        {
            var container = _stateMachineParameters as StateMachineParameters;
            // Parameters that are not StateMachineParameters fail the Verify call and yield false
            // instead of a state comparison.
            return global::Assets.Scripts.Engine.Helpers.Verify(container != null)
                       ? IsInteractionCharacterMainInState(container.State)
                       : false;
        }
        
        public bool IsVictimType(IParameterContainer _victimParameters)
        {
            // Invalid matches an NPC without a victim component, while Escortee and Captive match
            // by the component's runtime type. Any other enum value throws
            // ArgumentOutOfRangeException.
            var victim = GetVictim().Patrol.VictimComponent;
            var type = ((VictimParameters)_victimParameters).VictimType;
            switch (type)
            {
                case EVictimType.Invalid:
                    return victim == null;
                case EVictimType.Escortee:
                    return victim is Escort;
                case EVictimType.Captive :
                    return victim is Captive;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        public bool IsApproachedByAssassin(IParameterContainer _victimParameters)
        {
            return NpcCharacter.GetIsApproachedByAssassin(((InteractionReasonParameters)_victimParameters).InteractionReason);
        }
        
        public bool IsInteractionCharacterMainInState(EStateType _state)
        {
            // Compares the current state of the InteractionCharacterMain machine, which is
            // reachable only when the NPC is an InteractionCharacter.
            return NpcCharacter.DoIfIs((InteractionCharacter c) => c.InteractionCharacterStateMachines.InteractionCharacterMain.CurrentStateType == _state);
        }

        #region Detection knowledge

        public bool AwarenessLow()
        {
            return CheckAwareness(EStateType.CharacterAwareness_Low);
        }
        
        public bool AwarenessHigh()
        {
            return CheckAwareness(EStateType.CharacterAwareness_High);
        }

        public bool Alarmed()
        {
            return CheckAwareness(EStateType.CharacterAwareness_Alarmed);
        }

        /// <summary>
        /// Awareness matters here only as Alarmed inside TargetExposedInClosedRange; at any other
        /// awareness level, only active combat makes this true.
        /// </summary>
        public bool InCombatOrExposedInClosedRange()
        {
            return Knowledge.CombatKnowledge.CombatActive() || TargetExposedInClosedRange();
        }

        public bool TargetExposedInClosedRange()
        {
            var targetKnowledge = Knowledge.TargetKnowledge;
            // Exposure needs all three: alarmed awareness, the target in the close detection band,
            // and the target not hiding. Evaluation stops at the first test that fails.
            return Alarmed() &&
                   targetKnowledge.IsTargetInRange(EDetectionRange.Close) &&
                   !targetKnowledge.TargetHiding();
        }

        #endregion

        public bool IsWithinExtendedRangeOfPatrolPosition()
        {
            // Detection distances are indexed by the numeric value of the range enum, so Extended
            // reads the entry at its position in the NPC definition's array.
            var range = NpcCharacter.NpcDefinition.Definition.DetectionDistances[(int)EDetectionRange.Extended];
            return IsNearPatrolPosition(range);
        }

        public bool IsNearPatrolPosition(float _maxDistance)
        {
            var npc = NpcCharacter;
            Patrol patrol = npc.Patrol;
            if (patrol != null)
            {
                Vector3 position;
                // The patrol supplies the target world position for this NPC's id. The distance
                // test is strict: with the patrol point 6 away, a maximum of 6 gives false and 6.5
                // gives true.
                patrol.PatrolComponent.GetTargetWorldPosition(npc.Id, out position);
                return (position - npc.Position).magnitude < _maxDistance;
            }
            return false;
        }

        public bool IsInCameraLOS()
        {
            var npc = NpcCharacter;
            // Tests a point one unit above the NPC's position rather than the position itself.
            var targetPosition = npc.Position + Vector3.up * 1f;
            var camera = Camera.main;
            var originPosition = camera.transform.position;
            var delta = targetPosition - originPosition;
            
            // A 1 by 2 by 1 box around that point is checked against the frustum stored by the
            // camera controller. Only when the box is in view is a ray cast from the camera toward
            // the point against the static collider mask, and any hit counts as not visible.
            var isInView = GeometryUtility.TestPlanesAABB(AcierCameraController.Instance.LastCameraFrustum, new Bounds(targetPosition, new Vector3(1,2,1)));
            var isRaycastFree = isInView && !Physics.Raycast(camera.transform.position,
                                                             delta.normalized,
                                                             delta.magnitude,
                                                             SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset);

            return isRaycastFree;
        }
        
        public NpcCharacter GetVictim()
        {
            // Falls back to this NPC when there is no threatening target or the target is not an
            // NpcCharacter.
            return GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim) ?? NpcCharacter;
        }

        public NpcCharacter GetNpcTargetFromCondition(EStateType _characterConditionState)
        {
            return GetTargetFromCondition(_characterConditionState) as NpcCharacter;
        }

        public GameEntity GetTargetFromCondition(EStateType _characterConditionState)
        {
            // Returns null for state machines without a condition carrier; otherwise it returns
            // the GameEntity of whatever the condition reports for the given state.
            var stateMachines = NpcCharacter.StateMachines as ICharacterConditionCarrier;
            if (stateMachines == null)
            {
                return null;
            }
            return stateMachines.CharacterCondition.GetTargetFromCondition(_characterConditionState).GameEntity;
        }

        bool CheckAwareness(EStateType _checkedStateType)
        {
            // Awareness state exists only on enemy characters, so other NPCs fail every awareness
            // check.
            var npc = NpcCharacter as EnemyCharacter;
            return npc != null && npc.EnemyCharacterStateMachines.CharacterAwareness.CurrentStateType == _checkedStateType;
        }
    }
}
