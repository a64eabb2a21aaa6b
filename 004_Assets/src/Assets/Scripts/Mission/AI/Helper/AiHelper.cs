/*
 * Static helpers that NPC behavior-tree actions call to move, wait, play animations, draw or stow
 * weapons and join or leave patrols. Most action helpers take the return code from the previous
 * tick: Running means the step is under way and should continue, and any other code means it
 * should start, usually through an enter callback. Navigation helpers combine the character's
 * passable nav-mesh layers with a caller mask before they sample positions and calculate paths.
 * Animation-wait actions end when the current base-layer animation task is no longer one of the
 * listed task types.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterAwareness.AlarmedState;
using Assets.Scripts.Mission.Motion;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Helper
{
	public static class AiHelper
	{
		/// <summary>
		/// With the remaining-distance check on, a path shorter than this is rejected as not worth
		/// approaching; for example, a path of length 0.05 makes CanApproachWithSampling return
		/// false.
		/// </summary>
		public const float MaxRemainingDistanceToStop = 0.1f;


		/// <summary>
		/// Sampling to ensure the given point is actually within the Nav mesh
		/// </summary>
		public static bool CanApproachWithSampling(NpcCharacter _character, Vector3 _destination, int _navMeshMask, 
			bool _checkRemainingDistance, NavMeshPath _path)
		{
			// The path may use only areas that the character can pass and the caller allows; if
			// the two masks share no bits, no area is walkable.
			int mask = GetPassableNavMeshLayerMask(_character);
			mask &= _navMeshMask;

			NavMeshHit hit;
			// The destination is first snapped onto the nav mesh, and the path is then calculated
			// to the snapped hit.position rather than the raw point; the result is written into
			// the caller's _path.
			if (NavigationHelper.CascadingSamplePosition(_destination, out hit, mask)
				&& NavMesh.CalculatePath(_character.Position, hit.position, mask, _path))
			{
				// With the check off, any path that was found counts as approachable.
				return !_checkRemainingDistance || _path.CalculateLength() >= MaxRemainingDistanceToStop;
			}
			return false;
		}


		/// <summary>
		/// Recalculates _path from the current position to the surrogate's destination and starts a
		/// forced move-to animation at the speed that the animation controller derives from _speed;
		/// if no path is found, no animation task is created.
		/// </summary>
		public static void AttachApproachTarget(NpcCharacter _character, NavMeshPath _path, EMovementSpeed _speed)
		{
			AnimationController anim = _character.UnityComponentCache.AnimationController;
			if (!NavMesh.CalculatePath(_character.Position, _character.NavAgentSurrogate.Destination, GetPassableNavMeshLayerMask(_character), _path))
			{
				return;
			}
			anim.TaskManager.CreateAnimationTaskMoveToForcePlay(_path, anim.CalculateSpeed(_speed));
		}


		public static BehaviorReturnCode ApproachCurrentTargetAi(this TargetApproacher _targetApproacher)
		{
			// The source entity is resolved as an NpcCharacter, and its current target's id
			// becomes the approach target.
			EntityId currentTargetEntityId = CharacterHelper.GetTargetEntity(_targetApproacher.SourceEntityId.GetEntity<NpcCharacter>()).Id;

			_targetApproacher.SetTarget(currentTargetEntityId);
			return ApproachTargetAi(_targetApproacher);
		}

		/// <summary>
		/// Same flow as above, but the approach target is a fixed world position.
		/// </summary>
		public static BehaviorReturnCode ApproachCurrentTargetAi(this TargetApproacher _targetApproacher, Vector3 _targetDestination)
		{
			_targetApproacher.SetTarget(_targetDestination);
			return ApproachTargetAi(_targetApproacher);
		}

		/// <summary>
		/// The approach target is the steering point that Logic.Helpers derives from the entity,
		/// not the entity's own position.
		/// </summary>
		public static BehaviorReturnCode ApproachSteeringTargetAi(this TargetApproacher _targetApproacher, GameEntity _targetGameEntity)
		{
			_targetApproacher.SetTarget(global::Assets.Scripts.Mission.Logic.Helpers.GetSteeringTarget(_targetGameEntity));
			return ApproachTargetAi(_targetApproacher);
		}


		/// <summary>
		/// Each call issues Approach and Update(true) again and then maps the status: Running gives
		/// Running, Arrived gives Success, Failed gives Failure, and any other status leaves the
		/// default Failure. A source id of InvalidId resets the approacher and fails without
		/// moving.
		/// </summary>
		public static BehaviorReturnCode ApproachTargetAi(this TargetApproacher _targetApproacher)
		{
			BehaviorReturnCode returnCode = BehaviorReturnCode.Failure;
			if (_targetApproacher.SourceEntityId == EntityId.InvalidId)
			{
				_targetApproacher.Reset();
				return returnCode;
			}

			_targetApproacher.Approach();
			_targetApproacher.Update(true);

			switch (_targetApproacher.Status)
			{
				case TargetApproacher.EStatus.Running:
					returnCode = BehaviorReturnCode.Running;
					break;
				case TargetApproacher.EStatus.Arrived:
					returnCode = BehaviorReturnCode.Success;
					break;
				case TargetApproacher.EStatus.Failed:
					returnCode = BehaviorReturnCode.Failure;
					break;
			}

			return returnCode;
		}


		/// <summary>
		/// Waits using the neutral idle animation.
		/// </summary>
		public static BehaviorReturnCode ActionWait(this NpcCharacter _character, BehaviorReturnCode _lastReturnCode)
		{
			return ActionWait(_character, IdleType.Neutral, _lastReturnCode);
		}


		/// <summary>
		/// The wait never ends by itself and always returns Running. Setup runs only on the first
		/// tick (when the last code is not Running). An attached character has its enabled agent
		/// retargeted to its own position and stopped, and an idle animation is started. A detached
		/// character only has its surrogate path cleared. Later ticks change nothing.
		/// </summary>
		public static BehaviorReturnCode ActionWait(this NpcCharacter _character, IdleType _idleType, BehaviorReturnCode _lastReturnCode)
		{
			if (_lastReturnCode != BehaviorReturnCode.Running)
			{
				if (_character.IsAttached)
				{
					NavMeshAgent agent = _character.UnityComponentCache.NavMeshAgent;
					if (agent != null && agent.enabled)
					{
						agent.destination = _character.Position;
						agent.Stop();
					}

					AnimationController anim = _character.UnityComponentCache.AnimationController;
					if (anim != null)
					{
						anim.TaskManager.CreateAnimationTaskIdle(_idleType);
					}
				}
				else
				{
					_character.NavAgentSurrogate.Path = null;
				}
			}

			return BehaviorReturnCode.Running;
		}


		/// <summary>
		/// While the last code is Running, the approach keeps advancing through ApproachTargetAi.
		/// On any other code, _enter decides whether to start: true gives Running, and false or
		/// null gives Failure.
		/// </summary>
		public static BehaviorReturnCode ActionApproach(BehaviorReturnCode _lastReturnCode, NpcCharacter _character, Func<bool> _enter, TargetApproacher _targetApproacher)
		{
			switch (_lastReturnCode)
			{
				case BehaviorReturnCode.Running:
					return ApproachTargetAi(_targetApproacher);
			}
			return _enter != null && _enter() ? BehaviorReturnCode.Running : BehaviorReturnCode.Failure;
		}


		/// <summary>
		/// Two-phase action. On the first tick _enter runs (true gives Running, false or null gives
		/// Failure). On later ticks _update runs: true keeps Running and false gives Success, and a
		/// null _update keeps running forever. A detached character fails at once unless
		/// _failureOnDetached is false.
		/// </summary>
		public static BehaviorReturnCode ActionGeneric(BehaviorReturnCode _lastReturnCode, NpcCharacter _character, Func<bool> _enter, Func<bool> _update, bool _failureOnDetached = true)
		{
			if (_failureOnDetached && !_character.IsAttached)
			{
				return BehaviorReturnCode.Failure;
			}

			switch (_lastReturnCode)
			{
				case BehaviorReturnCode.Running:
					return _update == null || _update() ? BehaviorReturnCode.Running : BehaviorReturnCode.Success;
			}

			return _enter != null && _enter() ? BehaviorReturnCode.Running : BehaviorReturnCode.Failure;
		}


		/// <summary>
		/// NotCalled from the private overload means "not started yet", so _enter runs only then.
		/// </summary>
		public static BehaviorReturnCode ActionWaitForAnim(BehaviorReturnCode _lastReturnCode, NpcCharacter _character, Func<bool> _enter, int[] _runningTaskTypes, bool _failureOnDetached = true)
		{
			// The private overload returns NotCalled only when the action has to start, so _enter
			// runs on that tick alone.
			BehaviorReturnCode returnCode = ActionWaitForAnim(_lastReturnCode, _character, _runningTaskTypes, _failureOnDetached);
			if (returnCode == BehaviorReturnCode.NotCalled)
			{
				returnCode = _enter != null && _enter() ? BehaviorReturnCode.Running : BehaviorReturnCode.Failure;
			}
			return returnCode;
		}

		/// <summary>
		/// Same as the overload above, except that _enterParameters is passed to _enter.
		/// </summary>
		public static BehaviorReturnCode ActionWaitForAnim(BehaviorReturnCode _lastReturnCode, NpcCharacter _character, Func<IParameterContainer, bool> _enter, IParameterContainer _enterParameters, int[] _runningTaskTypes, bool _failureOnDetached = true)
		{
			BehaviorReturnCode returnCode = ActionWaitForAnim(_lastReturnCode, _character, _runningTaskTypes, _failureOnDetached);
			if (returnCode == BehaviorReturnCode.NotCalled)
			{
				returnCode = _enter != null && _enter(_enterParameters) ? BehaviorReturnCode.Running : BehaviorReturnCode.Failure;
			}
			return returnCode;
		}


		/// <summary>
		/// A detached character has nothing to animate, so this reports success; otherwise it
		/// returns whether the dismiss tasks were created.
		/// </summary>
		public static bool PlayDismiss(NpcCharacter _npcCharacter, int[] _npcIds, Vector3 _lookAt)
		{
			if (_npcCharacter.IsAttached)
			{
				AnimationController anim = _npcCharacter.UnityComponentCache.AnimationController;
				return anim.TaskManager.CreateAnimationTasksDismiss(_lookAt, _npcIds);
			}
			return true;
		}


		/// <summary>
		/// Same pattern as PlayDismiss: it turns toward _lookAt and then idles in the neutral pose.
		/// </summary>
		public static bool PlayStare(NpcCharacter _npcCharacter, Vector3 _lookAt)
		{
			if (_npcCharacter.IsAttached)
			{
				AnimationController anim = _npcCharacter.UnityComponentCache.AnimationController;
				return anim.TaskManager.CreateAnimationTaskNpcTurningAndIdle(IdleType.Neutral, _lookAt);
			}
			return true;
		}


		public static AlarmedPayload GetAlarmedPayload(this NpcCharacter _character)
		{
			// Reads the payload of the Alarmed state from the awareness state machine.
			ICharacterAwarenessCarrier carrier = _character.StateMachines as ICharacterAwarenessCarrier;
			AlarmedPayload payload = carrier.CharacterAwareness.GetPayload<AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
			return payload;
		}


		public static void RestartAlarmedActivity(this EnemyCharacter _enemy)
		{
			CharacterAwareness aware = _enemy.EnemyCharacterStateMachines.CharacterAwareness;

			AlarmedPayload payload = aware.GetPayload<AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
			// Restarts the alarmed payload's active timer against the same awareness machine it
			// came from.
			payload.RestartActiveTimer(aware);
		}


		/// <summary>
		/// Movement is cancelled first if requested. Unsheathing is requested only when the chosen
		/// state differs, so repeated calls do not issue the same choice again.
		/// </summary>
		public static void UnsheathWeapon(this NpcCharacter _character, CharacterDrawWeaponBase _drawWeapon, EWeaponCategory _weaponCategory, bool _cancelMovement)
		{
			if (_cancelMovement)
			{
				_character.CancelMovement();
			}
			if (_drawWeapon.ChosenWeaponState != EWeaponState.Unsheathed)
			{
				CharacterHelper.ChooseWeaponState(_character, _weaponCategory, EWeaponState.Unsheathed);
			}
		}


		/// <summary>
		/// Mirror of UnsheathWeapon for the Sheathed state.
		/// </summary>
		public static void SheathWeapon(this NpcCharacter _character, CharacterDrawWeaponBase _drawWeapon, EWeaponCategory _weaponCategory, bool _cancelMovement)
		{
			if (_cancelMovement)
			{
				_character.CancelMovement();
			}
			if (_drawWeapon.ChosenWeaponState != EWeaponState.Sheathed)
			{
				CharacterHelper.ChooseWeaponState(_character, _weaponCategory, EWeaponState.Sheathed);
			}
		}


		/// <summary>
		/// Single source for the passable layer mask, so that sampling, path checks and path
		/// attachment all use the same layers.
		/// </summary>
		public static int GetPassableNavMeshLayerMask(NpcCharacter _character)
		{
			return CharacterHelper.GetAutoPassableNavMeshLayerMask(_character);
		}


		/// <summary>
		/// Returns false when the character has no patrol or the patrol's Add returns false.
		/// </summary>
		public static bool AddToPatrol(NpcRuntimeData _npcRuntimeData)
		{
			NpcCharacter ncpChar = _npcRuntimeData.NpcCharacter;
			Patrol patrol = ncpChar.Patrol;
			return patrol != null && patrol.Add(ncpChar.Id);
		}

		/// <summary>
		/// Does nothing when the character has no patrol; _lowPrio is passed through to
		/// Patrol.Remove.
		/// </summary>
		public static void RemoveFromPatrol(NpcRuntimeData _npcRuntimeData, bool _lowPrio = true)
		{
			NpcCharacter ncpChar = _npcRuntimeData.NpcCharacter;
			Patrol patrol = ncpChar.Patrol;
			if (patrol != null)
			{
				patrol.Remove(ncpChar.Id, _lowPrio);
			}
		}


		/// <summary>
		/// Core of the wait-for-animation actions. It returns Failure when detachment fails the
		/// action, and NotCalled when the last code is NotCalled. When the last code is Running, it
		/// returns Running while the character is attached and its base-layer task is in the list,
		/// and Success otherwise. For any other last code it returns NotCalled, so a Success or
		/// Failure restarts the action on the next tick.
		/// </summary>
		private static BehaviorReturnCode ActionWaitForAnim(BehaviorReturnCode _lastReturnCode, NpcCharacter _character, int[] _runningTaskTypes, bool _failureOnDetached = true)
		{
			if (_failureOnDetached && !_character.IsAttached)
			{
				return BehaviorReturnCode.Failure;
			}

			return _lastReturnCode == BehaviorReturnCode.NotCalled
				? BehaviorReturnCode.NotCalled
				: _lastReturnCode == BehaviorReturnCode.Running
					? _character.IsAttached && ContainsCurrentTask(_character, _runningTaskTypes) ? BehaviorReturnCode.Running : BehaviorReturnCode.Success
					: BehaviorReturnCode.NotCalled;
		}


		/// <summary>
		/// The ints are cast to AnimationTaskType and compared with the current base-layer task. An
		/// empty array gives false, so a Running wait ends with Success on its next check.
		/// </summary>
		private static bool ContainsCurrentTask(NpcCharacter _character, int[] _runningTaskTypes)
		{
			AnimationTaskType type = _character.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
			for (int i = 0, len = _runningTaskTypes.Length; i < len; ++i)
			{
				AnimationTaskType target = (AnimationTaskType)_runningTaskTypes[i];
				if (target == type)
				{
					return true;
				}
			}
			return false;
		}
	}
}
