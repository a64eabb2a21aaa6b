/*
 * Answers behavior-tree questions about the NPC's current target: its alert and main states,
 * hiding, disguise and stats. Range, angle and distance tests read detection values already stored
 * in the NPC's own stats rather than measuring positions. Most queries read the target as a
 * PlayerCharacter through TargetAsPlayer. The parameter overloads unwrap an IParameterContainer
 * from the tree and pass the value on to the typed check. IsTargetInCombatDistance combines
 * relative velocity, the stored detection distance and a navmesh path to decide whether the target
 * is close enough to engage.
 */
namespace Assets.Scripts.Mission.AI.Knowledge
{
    using global::System;
    using Actions;
    using Actions.Parameters;
    using BehaviorLibrary.Components;
    using Logic;
    using Logic.Entities;
    using static Logic.Entities.EntityTypes;
    using Logic.Stats;
    using static Logic.Stats.StatTypes;
    using Logic.StateMachines;
    using Logic.States;
    using Motion;
    using NpcBehavior;
    using UnityEngine;
    using SharedBaseLib.System;

	public class TargetKnowledge : NpcBehaviorComponent
    {
        public TargetKnowledge(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder)
        {
        }

        public GameEntity TargetEntity
        {
            get { return NpcCharacter.GetTargetEntity(); }
        }

        public PlayerCharacter TargetAsPlayer
        {
            get
            {
                return NpcCharacter.GetTargetAsPlayer();
            }
        }

        public float TargetNotoriety
        {
            get
            {
                // Reads notoriety from the target entity's stats, so this needs a current target.
                return TargetEntity.EntityStats.Get_float(EStatType.Character_Conspicuous_Notoriety);
            }
        }

        #region Target movement knowledge

        public bool TargetInAlertedOrExposed()
        {
            // Uses enum ordering, so Alerted and every alert-level state ordered after it count.
            return TargetAsPlayer.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType >=
                   EStateType.CharacterAlertLevel_Alerted;
        }

        public bool TargetInAlerted()
        {
            return TargetAsPlayer.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType == EStateType.CharacterAlertLevel_Alerted;
        }

        public bool TargetChasedByEnemies()
        {
            return TargetAsPlayer.PlayerCharacterStateMachines.PlayerMain.CurrentStateType == EStateType.PlayerMain_BeingChased;
        }

        public bool TargetHidingInObject()
        {
            return TargetAsPlayer.PlayerCharacterStateMachines.PlayerMain.CurrentStateType == EStateType.PlayerMain_HidingInObject;
        }

        public bool TargetHiding()
        {
            return TargetAsPlayer.GetIsHiding();
        }
        
        public bool TargetRunning()
        {
            return TargetAsPlayer.GetIsRunning();
        }
        #endregion

        #region Target state knowledge

        public bool TargetPlayingTask(IParameterContainer _taskParameters)
        {
            var parameters = _taskParameters as AnimationTaskParameters;
            return TargetPlayingTask(parameters.Layer, parameters.AnimationTaskType);
        }
        
        public bool TargetPlayingTask(AnimationTaskManager.ELayer _layer, AnimationTaskType _animationTaskType)
        {
            return TargetAsPlayer.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(_layer) == _animationTaskType;
        }

        public bool TargetInDisguise()
        {
            return TargetAsPlayer.GetIsInDisguise();
        }
        
        public bool TargetInRestrictedArea()
        {
            return TargetAsPlayer.PlayerStats.Get_bool(EStatType.Player_IsInRestrictedArea);
        }

        public bool TargetDead()
        {
            return TargetAsPlayer.GetIsDead();
        }
        
        public bool TargetAttackable()
        {
            return TargetAsPlayer.GetIsAttackable();
        }
        
        public bool TargetIsPerformingStrikingAssasination()
        {
            return TargetAsPlayer.GetIsPerformingStrikingAssassination();
        }
        
        public bool TargetEagleVisionIsActive()
        {
            return TargetAsPlayer.PlayerStats.Get_bool(EStatType.Player_EagleVision);
        }

        #endregion

        #region Util methods

        public bool TargetMaxAngleVertical(IParameterContainer _maxDeltaAngle)
        {
            var angleParams = (AngleParameters) _maxDeltaAngle;
            return TargetMaxAngleVertical(angleParams);
        }

        bool TargetMaxAngleVertical(AngleParameters _maxDeltaAngle)
        {
            var angle = NpcCharacter.EntityStats.Get_float(EStatType.Character_Detection_DeltaAngleVertical);
            // With Absolute set, the magnitudes are compared: a stored angle of -20 against a
            // limit of 15 fails because 20 < 15 is false. The signed comparison passes the same
            // angle because -20 < 15.
            return _maxDeltaAngle.Absolute ? Mathf.Abs(angle) < Mathf.Abs(_maxDeltaAngle.Angle) : angle < _maxDeltaAngle.Angle;
        }

        public bool IsTargetInParameterRange(IParameterContainer _range)
        {
			var rangeParams = _range as DetectionRangeParameters;
            return IsTargetInRange(rangeParams.Range);
        }
        
        public bool IsTargetInRange(EDetectionRange _range)
        {
            // The stat holds the target's current detection band as an integer. The target is in
            // range when that band's enum value is no greater than the requested one, so the
            // enum's order decides which bands count as inside.
            var detectionRange = (EDetectionRange) NpcCharacter.EntityStats.Get_int(EStatType.Character_Detection_Range);
            return detectionRange <= _range;
        }

        public bool TargetInRangeNotHiding()
        {
            // Uses the Extended band and also excludes a target that is hiding.
            return IsTargetInRange(EDetectionRange.Extended) && !TargetAsPlayer.GetIsHiding();
        }

        public bool IsTargetInDistance(float _maxDistance)
        {
            // The comparison is inclusive, so a stored detection distance equal to the limit
            // counts.
            var distance = NpcCharacter.EntityStats.Get_float(EStatType.Character_Detection_Distance);
            return distance <= _maxDistance;
        }
        
        public bool IsTargetInParameterDistance(IParameterContainer _distance)
        {
			var distanceParams = _distance as DistanceParameters;
            return IsTargetInDistance(distanceParams.Distance);
        }
        
        public bool IsTargetInCombatDistance()
        {
            var enemy = NpcCharacter as EnemyCharacter;
            var player = TargetAsPlayer;
            
            var playerVelocity = player.UnityComponentCache.NavMeshAgent.velocity;
            Vector3 enemyVelocity;
            
            if (enemy.IsAttached)
            {
                enemyVelocity = enemy.UnityComponentCache.NavMeshAgent.velocity;
            }
            else
            {
                // A character that isn't attached has no NavMeshAgent velocity, so one is
                // estimated from the surrogate's speed toward its steering target. The direction
                // is only normalized above a length of 0.001, so an NPC already at its steering
                // target gets a near-zero velocity instead of a division by a tiny number.
                var enemyDesiredMovementDirection = enemy.NavAgentSurrogate.SteeringTarget - enemy.Position;
                var magnitude = enemyDesiredMovementDirection.magnitude;
                if (magnitude > 0.001f)
                {
                    enemyDesiredMovementDirection /= magnitude;
                }
                enemyVelocity = enemy.NavAgentSurrogate.Speed * enemyDesiredMovementDirection;
            }
            
            // Points from player to enemy, so a player closing in gives a positive dot product and
            // an enemy closing in gives a negative one.
            var direction = (enemy.Position - player.Position).normalized;

            var distanceMod = 4.0f;
            // The limit starts at 4, adds the closing speed scaled by 2.0933335 and is clamped to
            // 1..10. A player walking at 1 unit per second toward a still enemy gives about 6.09,
            // while a player retreating at 2 gives about -0.19, which is clamped to 1.
            distanceMod += (Vector3.Dot(playerVelocity, direction) - Vector3.Dot(enemyVelocity, direction)) * 2.0933335f;
            distanceMod  = Mathf.Clamp(distanceMod, 1, 10);

            if (!IsTargetInDistance(distanceMod))
            {
                return false;
            }

            // Reuses the runtime data's NavMeshPath on every call. The target must also have a
            // complete walkable path no longer than the same limit, so a target that is close in a
            // straight line but reachable only by a long detour fails.
            var path = NpcRuntimeData.TargetKnowledge.DummyPath;
            if (!NavMesh.CalculatePath(enemy.Position, player.Position, NavMeshLayers.WalkableLayerMaskPreset, path) ||
                path.status != NavMeshPathStatus.PathComplete || path.CalculateLength() > distanceMod)
            {
                return false;
            }
            
            return true;
        }
        
        public bool IsTargetInParameterMainState(IParameterContainer _state)
        {
            var state = _state as StateMachineParameters;
            // Compares the player's main state machine with the state carried in the tree
            // parameters.
            return TargetAsPlayer.PlayerMainCarrier.PlayerMain.CurrentStateType == state.State;
        }

        #endregion
    }
}
