/*
 * Static helpers for mission logic. They create entities and register them with the entity
 * manager, find the logic entity behind a GameObject or Component through its
 * EntityWrapperComponent, and convert between state, idle, movement-speed and weapon-state enums.
 * They also measure distances to the player, look up definitions in singleton data tables, pick
 * the point an entity is steering toward, and gather hiding-spot entities. Creation chains from
 * CreateRegisterAttachEntity through the definition overload of CreateEntity to the type overload.
 * Several methods read global state from LogicMain, namely the player and the entity manager.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Mission.Logic
{
	// Class that contains multiple usefull static functions
	public static class Helpers
	{
		public static T CreateEntity<T>(EntityTypes.EType _type) where T : IEntity
		{
			// Builds the class mapped to the enum value through its public parameterless
			// constructor. The cast throws if that class is not a T.
			return (T)Activator.CreateInstance(EntityTypes.GetEntityClassType(_type));
		}

		public static T CreateEntity<T>(Definitions.EntityData.IEntityDefinition _definition) where T : IEntity
		{
			T _entity = CreateEntity<T>(_definition.EntityType);
			// The new entity's Definition object must already exist after construction, since only
			// its EntityDefinition is filled in here.
			_entity.Definition.EntityDefinition = _definition;

			return _entity;
		}

		public static T CreateRegisterAttachEntity<T>(Definitions.EntityData.IEntityDefinition _definition, EntityWrapperComponent _wrapper, Transform _parent = null) where T : GameEntity
		{
			T _entity = CreateEntity<T>(_definition);
			
			// Order here: create, set parent (null is passed through unchanged), register with the
			// entity manager, then attach to the wrapper so GetEntity on that object finds this
			// entity.
			_entity.GameObjectParent = _parent;

			LogicMain.EntityManager.RegisterEntity(_entity);
			_wrapper.Entity = _entity;

			return _entity;
		}
		

		public static T GetEntity<T>(this GameObject _go) where T : class, IEntity
		{
			// Unlike TryGetEntity, there is no null check on the wrapper; the result goes through
			// ForceSet and Cast instead.
			return _go.GetComponent<EntityWrapperComponent>().ForceSet().Entity.Cast<T>();
		}

		public static T TryGetEntity<T>(this GameObject _go) where T : class, IEntity
		{
			EntityWrapperComponent _ewc = _go.GetComponent<EntityWrapperComponent>();
			// Returns null when the object has no wrapper component; otherwise the entity
			// converted with As.
			return _ewc == null ? null : _ewc.Entity.As<T>();
		}

		public static T GetEntity<T>(this Component _component) where T : class, IEntity
		{
			return _component.GetComponent<EntityWrapperComponent>().ForceSet().Entity.Cast<T>();
		}

		public static T TryGetEntity<T>(this Component _component) where T : class, IEntity
		{
			EntityWrapperComponent _ewc = _component.GetComponent<EntityWrapperComponent>();
			return _ewc == null ? null : _ewc.Entity.As<T>();
		}

		/// <summary>
		/// Only the three player-profile states map; High and Chase both give HighProfile, and
		/// every other state gives Invalid.
		/// </summary>
		public static IdleType ToIdleType(this EStateType _type)
		{
			IdleType _idleType = IdleType.Invalid;
			switch (_type)
			{
				case EStateType.PlayerProfile_Low:
					_idleType = IdleType.LowProfile;
					break;
				case EStateType.PlayerProfile_High:
				case EStateType.PlayerProfile_Chase:
					_idleType = IdleType.HighProfile;
					break;
			}

			return _idleType;
		}

		/// <summary>
		/// For example, PlayerProfile_High gives SPRINT when the override flag is true and
		/// HIGH_PROFILE when false; unlisted states give INVALID.
		/// </summary>
		public static EMovementSpeed ToPlayerSpeed(this EStateType _type, bool _overrideHighWithSprint)
		{
			EMovementSpeed _playerSpeed = EMovementSpeed.INVALID;
			switch (_type)
			{
				case EStateType.PlayerProfile_Low:
					_playerSpeed = EMovementSpeed.LOW_PROFILE;
					break;
				case EStateType.PlayerProfile_High:
					_playerSpeed = _overrideHighWithSprint ? EMovementSpeed.SPRINT : EMovementSpeed.HIGH_PROFILE;
					break;
				case EStateType.PlayerProfile_Chase:
					_playerSpeed = EMovementSpeed.SPRINT;
					break;
			}

			return _playerSpeed;
		}

		public static EMovementSpeed ToPlayerSpeed(this EStateType _type, IPlayerStatsCarrier _playerStatsCarrier)
		{
			// A null carrier counts as no override, so PlayerProfile_High then maps to
			// HIGH_PROFILE.
			return _type.ToPlayerSpeed(_playerStatsCarrier != null && _playerStatsCarrier.PlayerStats.Get_bool(StatTypes.EStatType.Player_SprintInHighProfileOverride));
		}

		/// <summary>
		/// Not a strict inverse of ToPlayerSpeed: IDLE and WALK collapse to Low, and a High state
		/// turned into SPRINT by the override comes back as Chase.
		/// </summary>
		public static EStateType ToStateType(this EMovementSpeed _speed)
		{
			EStateType _stateType = EStateType.Invalid;
			switch (_speed)
			{
				case EMovementSpeed.IDLE:
				case EMovementSpeed.LOW_PROFILE:
				case EMovementSpeed.WALK:
					_stateType = EStateType.PlayerProfile_Low;
					break;
				case EMovementSpeed.HIGH_PROFILE:
					_stateType = EStateType.PlayerProfile_High;
					break;
				case EMovementSpeed.SPRINT:
					_stateType = EStateType.PlayerProfile_Chase;
					break;
			}

			return _stateType;
		}

		public static bool GetIsAssassination(this EInteractionReason _reason)
		{
			switch (_reason)
			{
				case EInteractionReason.AssassinationLeap:
				case EInteractionReason.AssassinationStealth:
				case EInteractionReason.AssassinationStealthFallback:
				case EInteractionReason.AssassinationAir:
					return true;

				default:
					return false;
			}
		}

		public static EWeaponState ToWeaponState(this EStateType _type)
		{
			if (_type == EStateType.Generic_WaitingForAnim)
			{
				return EWeaponState.Invalid;
			}

			// Weapon states sit 32 below their matching state types, so a state type with value 35
			// gives weapon state 3. Generic_WaitingForAnim is caught first and returns Invalid.
			return (EWeaponState)(int)_type - 32;
		}
		public static EStateType ToStateType(this EWeaponState _weaponState)
		{
			// Inverse offset: weapon state 3 gives state type 35.
			return (EStateType)(int)_weaponState + 32;
		}

		/// <summary>
		/// Climbs from the object up through its parents and returns the entity of the nearest
		/// wrapper found. It returns null for a null object or when no ancestor has a wrapper.
		/// </summary>
		public static GameObjectEntity TryGetEntity(this GameObject _gameObject)
		{
			if (_gameObject == null)
			{
				return null;
			}

			EntityWrapperComponent _ewc = null;
			do
			{
				_ewc = _gameObject.GetComponent<EntityWrapperComponent>();
				// Step to the parent before the loop test; a root object has no parent, which ends
				// the walk.
				_gameObject = _gameObject.transform.parent == null ? null : _gameObject.transform.parent.gameObject;
			}
			while (_ewc == null && _gameObject != null);
			
			return _ewc == null ? null : _ewc.Entity;
		}

		public static float GetDistance(IGameEntity _entity1, IGameEntity _entity2)
		{
			return (_entity1.Position - _entity2.Position).magnitude;
		}

		/// <summary>
		/// Same as GetDistance but measured with LengthXZ on the difference vector.
		/// </summary>
		public static float GetPlaneDistance(IGameEntity _entity1, IGameEntity _entity2)
		{
			return (_entity1.Position - _entity2.Position).LengthXZ();
		}

		public static float GetDistanceFromPlayer(this IGameEntity _entity)
		{
			// The null test is on LogicMain.Player, while the distance uses
			// LogicMain.PlayerEntity. With no player, float.MaxValue makes the entity seem out of
			// any range.
			if (LogicMain.Player == null)
			{
				return float.MaxValue;
			}

			return GetDistance(LogicMain.PlayerEntity, _entity);
		}

		public static float GetPlaneDistanceFromPlayer(this IGameEntity _entity)
		{
			if (LogicMain.Player == null)
			{
				return float.MaxValue;
			}

			return GetPlaneDistance(LogicMain.PlayerEntity, _entity);
		}

		/// <summary>
		/// The state values come as ints and are cast to EStateType. Returns false if the machine
		/// type is absent, if no value matches, or if none are passed.
		/// </summary>
		public static bool IsInState(this IStateMachinesCarrier _entity, EStateMachineType _stateMachineType, params int[] _stateTypes)
		{
			IStateMachine _sm = _entity.StateMachines.GetStateMachine(_stateMachineType);
			if (_sm == null)
			{
				return false;
			}

			for (int i = 0; i < _stateTypes.Length; ++i)
			{
				EStateType _type = (EStateType)_stateTypes[i];
				if (_type == _sm.CurrentStateType)
				{
					return true;
				}
			}

			return false;
		}
		
		public static Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> Plus(this Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _skillType, int i)
		{
			// Moves the skill type by an integer offset with no range check, e.g. a skill plus 1
			// is the next enum value.
			return (Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>)((int)_skillType + i);
		}

		public static Definitions.SkillData.ISkillDefinition GetDefinition(this Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _skillType)
		{
			// Each GetDefinition overload resolves through the singleton instance of the matching
			// data table.
			return Singleton<Definitions.SkillData>.Instance.GetDefinition(_skillType);
		}

		public static Definitions.RuleData.IRuleDefinition GetDefinition(this Enum<RuleTypes> _ruleType)
		{
			return Singleton<Definitions.RuleData>.Instance.GetDefinition(_ruleType);
		}
		
		public static Definitions.BuffData.IBuffDefinition GetDefinition(this EBuffType _buffType)
		{
			return Singleton<Definitions.BuffData>.Instance.GetDefinition(_buffType);
		}

		/// <summary>
		/// During a climb or jump-down task on the base animation layer, returns that move's end or
		/// landing point. Otherwise it uses the NavMeshAgent's steering target, falling back to the
		/// entity's own position when neither exists.
		/// </summary>
		public static Vector3 GetSteeringTarget(this GameEntity _entity)
		{
			bool _targetIsEndPosition = false;
			Vector3 _pos = _entity.Position;

			AnimationController _animationController = _entity.UnityComponentCache.AnimationController;
			if (_animationController != null)
			{
				if (_animationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.Climb)
				{
					// The cast relies on the reported task type matching the current task's class.
					AnimationTaskClimb climb = (AnimationTaskClimb)_animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
					_pos = climb.OffMeshLinkEntity.EndPosition;
					_targetIsEndPosition = true;
				}
				else if (_animationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.JumpDownAnywhere)
				{
					AnimationTaskJumpDownAnywhere jumpDown = (AnimationTaskJumpDownAnywhere)_animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
					_pos = jumpDown.LandPosition;
					_targetIsEndPosition = true;
				}
				else if (_animationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.JumpDown)
				{
					AnimationTaskJumpDown jumpDown = (AnimationTaskJumpDown)_animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
					_pos = jumpDown.OffMeshLinkEntity.EndPosition;
					_targetIsEndPosition = true;
				}
			}

			if (!_targetIsEndPosition)
			{
				NavMeshAgent _navMeshAgent = _entity.UnityComponentCache.NavMeshAgent;
				if (_navMeshAgent != null)
				{
					// Reached only when no animation end point was chosen, so an active climb or
					// jump overrides the agent's path.
					_pos = _navMeshAgent.steeringTarget;
				}
			}

			return _pos;
		}

		/// <summary>
		/// Refills a caller-owned list in this order: haystacks, rooftop gardens, benches, stalking
		/// zones, then qualifying crowd characters.
		/// </summary>
		public static void GetHidingSpots(BBSimpleList<GameEntity> _result)
		{
			if (_result.Count > 0)
			{
				_result.Clear();
			}

			int _entityCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.Haystack);
			for (int i = 0; i < _entityCount; ++i)
			{
				_result.Add(LogicMain.EntityManager.GetEntity<Haystack>(EntityTypes.EType.Haystack, i));
			}

			_entityCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.RooftopGarden);
			for (int i = 0; i < _entityCount; ++i)
			{
				_result.Add(LogicMain.EntityManager.GetEntity<RooftopGarden>(EntityTypes.EType.RooftopGarden, i));
			}

			_entityCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.Bench);
			for (int i = 0; i < _entityCount; ++i)
			{
				_result.Add(LogicMain.EntityManager.GetEntity<Bench>(EntityTypes.EType.Bench, i));
			}

			_entityCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.StalkingZone);
			for (int i = 0; i < _entityCount; ++i)
			{
				_result.Add(LogicMain.EntityManager.GetEntity<StalkingZone>(EntityTypes.EType.StalkingZone, i));
			}

			_entityCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.CrowdCharacter);
			for (int i = 0; i < _entityCount; ++i)
			{
				CrowdCharacter _char = LogicMain.EntityManager.GetEntity<CrowdCharacter>(EntityTypes.EType.CrowdCharacter, i);
				AcierProtocol.EHotspot _hotspotType;
				AcierProtocol.ELimitType _hotspotLimit;
				// A crowd character whose patrol type does not convert to a tracked hotspot is
				// skipped.
				if (Components.MissionResult.ConvertTrackedHotspotType(_char.Patrol.PatrolDefinition.Definition.Type, out _hotspotType, out _hotspotLimit))
				{
					// Only courtesans and civilian cover count as hiding spots.
					if (_hotspotType == AcierProtocol.EHotspot.EHotspot_CivilianCover || _hotspotType == AcierProtocol.EHotspot.EHotspot_Courtesans)
					{
						_result.Add(_char);
					}
				}
			}
		}
	}
}
