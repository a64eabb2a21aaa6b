/*
 * Creates projectiles, decides where they start and where they aim, and moves them toward that
 * point each step. Both public SpawnProjectile overloads lead into the private one. It wraps a
 * spawned effect object as a registered Projectile, picks a flight type from the projectile type,
 * and writes every flight parameter into the projectile's entity stats before placing and
 * activating it. GetTargetPos, Interpolate, DecideArrivedAtTarget and SetTransformToTarget later
 * read those stats back, so they rely on a projectile built by SpawnProjectile.
 * SimplePositionProvider is a fixed-point IPositionProvider whose scale and rotation ignore
 * writes.
 */
using System;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Database;
using SharedBaseLib.System;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
	public static class ProjectileHelper
	{
		/// <summary>
		/// Used only by GetImpactPosWithDodge, which lifts the impact point by 1 unit and then
		/// pushes it 5 units further along the source-to-target direction, so a dodged shot flies
		/// past the target.
		/// </summary>
		private const float TargetDodgeOffsetY = 1f;
		private const float TargetDodgeOffsetZ = 5f;

		private const float DefaultArrivedDistance = 0.1f;
		private const float MaxArrivedDistance = 0.3f;

		/// <summary>
		/// Squared so they can be compared with sqrMagnitude without a square root: 0.01 and 0.09.
		/// </summary>
		private const float DefaultArrivedDistanceSqr = DefaultArrivedDistance * DefaultArrivedDistance;
		private const float MaxArrivedDistanceSqr = MaxArrivedDistance * MaxArrivedDistance;

		/// <summary>
		/// Target speed at which the arrival threshold reaches its maximum. Mathf.Lerp clamps its
		/// factor, so faster targets get the same 0.09.
		/// </summary>
		private const float ArrivedCheckSpeedReference = 5.0f;

		/// <summary>
		/// Takes speed, delay, trigger radius and trigger delay from the given stats. The target
		/// never dodges on this path.
		/// </summary>
		public static Projectile SpawnProjectile(ProjectileData.EProjectileType _type, IGameEntity _thrower, EntityId _targetId,
			IBuffedStatsCollectionHandle _stats)
		{
			float speed = _stats.Get_float(EStatType.Rule_ProjectileSpeed);
			int delay = _stats.Get_int(EStatType.Rule_ProjectileDelay);
			float triggerRadius = _stats.Get_float(EStatType.Rule_ProjectileTriggerRadius);
			int triggerDelay = _stats.Get_int(EStatType.Rule_ProjectileTriggerDelay);
			return SpawnProjectile(_type, _thrower, _targetId, speed, delay, triggerRadius, triggerDelay, false);
		}

		/// <summary>
		/// Uses a fixed velocity and sets delay, trigger radius and trigger delay to zero.
		/// </summary>
		public static Projectile SpawnProjectile(ProjectileData.EProjectileType _type, IGameEntity _thrower, EntityId _targetId, float _velocity, bool _targetDodges)
		{
			return SpawnProjectile(_type, _thrower, _targetId, _velocity, 0, 0, 0, _targetDodges);
		}

		private static Projectile SpawnProjectile(ProjectileData.EProjectileType _type, IGameEntity _thrower, EntityId _targetId, float _velocity, int _delay, float _triggerRadius, int _triggerDelay, bool _targetDodges)
		{
			ProjectileData.IProjectileDefinition definitionAsset = Singleton<ProjectileData>.Instance.GetDefinition(_type);

			// Need to do this manually, so we can grab the scale
			GameObject go = EffectHelper.SpawnEffectInWorld(definitionAsset.EffectGameID);
			Vector3 scale = go.transform.localScale;
			EntityWrapperComponent ewc = go.AddComponent<EntityWrapperComponent>();
			Projectile projectile = Helpers.CreateRegisterAttachEntity<Projectile>(definitionAsset, ewc);
			// The prefab's own local scale is carried onto the entity.
			projectile.Scale = scale;

			// Spawn position
			Vector3 sourcePos = GetProjectileSpawnPos(_thrower, _type);

			// Init stats
			Character targetEntity = _targetId.GetEntity<Character>();
			// Linear is kept for every type not listed below, such as Dagger, BowArrow and
			// FanOfKnivesKnive.
			EProjectileFlightType flightType = EProjectileFlightType.Linear;
			switch (_type)
			{
				case ProjectileData.EProjectileType.SplinterBomb:
				case ProjectileData.EProjectileType.SmokeBomb:
					flightType = EProjectileFlightType.Parabolic;
					break;
				case ProjectileData.EProjectileType.StickyBomb:
				{
					// Needs a target that resolves to a Character with an animator. The chest
					// bone's up axis serves as the direction the body faces.
					Transform bone = targetEntity.UnityComponentCache.Animator.GetBoneTransform(HumanBodyBones.Chest);
					Vector3 targetForward = bone.up;
					Vector3 vecToSource = _thrower.Position - bone.position;
					targetForward.y = 0;
					// Both vectors are flattened so the front/back test depends only on horizontal
					// direction.
					vecToSource.y = 0;

					// dot product. >0 if facing character, <0 if facing away
					if (Vector3.Dot(vecToSource, targetForward) > 0)
					{
						flightType = EProjectileFlightType.StickyBombFront;
					}
					else
					{
						flightType = EProjectileFlightType.StickyBombBack;
					}
					break;
				}
				case ProjectileData.EProjectileType.TripwireBomb:
				case ProjectileData.EProjectileType.JackInTheBox:
				{
					// Deployed traps target the thrower itself. targetEntity becomes null if the
					// thrower is not a Character.
					_targetId = _thrower.Id;
					targetEntity = _thrower as Character;
					flightType = _type == ProjectileData.EProjectileType.JackInTheBox ? EProjectileFlightType.Deploy : EProjectileFlightType.DeployTrigger;
					break;
				}
			}
			if (flightType == EProjectileFlightType.Deploy || flightType == EProjectileFlightType.DeployTrigger)
			{
				// Only the deploy types register their target with the flight state machine.
				projectile.ProjectileStateMachines.ProjectileFlight.RegisterTarget(targetEntity);
			}

			// These stats are the only place the flight parameters live. GetTargetPos, Interpolate
			// and the arrival check read them back each step.
			projectile.EntityStats.Set_Vector3(EStatType.Projectile_SourcePosition, sourcePos);
			projectile.EntityStats.Set_int(EStatType.Projectile_FlightType, (int)flightType);
			projectile.EntityStats.Set_EntityId(EStatType.Projectile_TargetId, _targetId);
			projectile.EntityStats.Set_float(EStatType.Projectile_Speed, _velocity);
			projectile.EntityStats.Set_int(EStatType.Projectile_Delay, _delay);
			projectile.EntityStats.Set_float(EStatType.Projectile_TriggerRadius, _triggerRadius);
			projectile.EntityStats.Set_int(EStatType.Projectile_TriggerDelay, _triggerDelay);
			projectile.EntityStats.Set_bool(EStatType.Projectile_TargetDodges, _targetDodges);

			// Init Rot & Pos
			Vector3 targetPos = projectile.GetTargetPos(targetEntity);
			projectile.Position = sourcePos;
			projectile.Rotation = Quaternion.LookRotation(targetPos - sourcePos);

			// Activation happens last, once position and rotation already point at the target.
			projectile.OnActivate();

			return projectile;
		}

		/// <summary>
		/// An attached thrower spawns from a hand joint, and types not listed here return the world
		/// origin. Otherwise the entity position is used, plus the definition's
		/// DefaultProjectileSpawnOffset when the thrower is a Character.
		/// </summary>
		public static Vector3 GetProjectileSpawnPos(IGameEntity _thrower, ProjectileData.EProjectileType _type)
		{
			if (_thrower.IsAttached)
			{
				Transform bodyPart;
				switch (_type)
				{
					case ProjectileData.EProjectileType.Dagger:
					case ProjectileData.EProjectileType.SplinterBomb:
					case ProjectileData.EProjectileType.SmokeBomb:
					case ProjectileData.EProjectileType.StickyBomb:
					case ProjectileData.EProjectileType.TripwireBomb:
					case ProjectileData.EProjectileType.JackInTheBox:
					case ProjectileData.EProjectileType.FanOfKnivesKnive:
						bodyPart = GetLeftHandTransform(_thrower);
						break;
					case ProjectileData.EProjectileType.BowArrow:
						// The bow arrow leaves from the right hand, while every thrown item in the
						// list above uses the left hand.
						bodyPart = GetRightHandTransform(_thrower);
						break;
					default:
						return Vector3.zero;
				}
				return bodyPart.position;
			}
			else
			{
				Character character = _thrower as Character;
				return character ==
					   null
					? _thrower.Position
					: _thrower.Position + character.CharacterDefinition.Definition.DefaultProjectileSpawnOffset;
			}
		}

		/// <summary>
		/// Snaps the projectile onto its target according to the stored flight type.
		/// </summary>
		public static void SetTransformToTarget(this Projectile _projectile, Character _target)
		{
			EProjectileFlightType flightType = (EProjectileFlightType) _projectile.EntityStats.Get_int(EStatType.Projectile_FlightType);
			switch (flightType)
			{
				case EProjectileFlightType.StickyBombFront:
				case EProjectileFlightType.StickyBombBack:
				{
					// A front-stuck bomb takes the inverse of the target's rotation, and a
					// back-stuck one takes the rotation unchanged.
					_projectile.Rotation = (flightType == EProjectileFlightType.StickyBombFront
						? Quaternion.Inverse(_target.Rotation)
						: _target.Rotation);
					_projectile.Position = GetTargetPos(_projectile, _target);
					break;
				}
				case EProjectileFlightType.Deploy:
				case EProjectileFlightType.DeployTrigger:
				{
					NavMeshHit hit;
					// Moves the deployed item onto the walkable navmesh point nearest it within 2
					// units. If none is found, the position is kept, and the rotation is reset
					// either way.
					if (NavMesh.SamplePosition(_projectile.Position, out hit, 2.0f, NavMeshLayers.WalkableLayerMaskPreset))
					{
						_projectile.Position = hit.position;
					}
					_projectile.Rotation = Quaternion.identity;
					break;
				}
				default:
				{
					Vector3 targetPos = GetTargetPos(_projectile, _target);
					Vector3 direction = targetPos - _projectile.Position;
					// When the projectile already sits on the target (squared distance under
					// 0.00001), there is no direction to look along, so the inverse target
					// rotation is used instead.
					_projectile.Rotation = (direction.sqrMagnitude < 0.00001f) ? Quaternion.Inverse(_target.Rotation) : Quaternion.LookRotation(direction);
					_projectile.Position = targetPos;
					break;
				}
			}
		}

		/// <summary>
		/// Deploy flights never arrive through this check. For other flights the squared threshold
		/// grows with target speed: speed 0 gives 0.01 (0.1 units), speed 2.5 gives 0.05 (about
		/// 0.22 units), and speed 5 or more gives 0.09 (0.3 units).
		/// </summary>
		public static bool DecideArrivedAtTarget(this Projectile _projectile, Character _targetEntity, Vector3 _targetPosition)
		{
			ProjectileStats projectileStats = _projectile.ProjectileStats;
			EProjectileFlightType flightType = (EProjectileFlightType) projectileStats.Get_int(EStatType.Projectile_FlightType);
			switch (flightType)
			{
				case EProjectileFlightType.Deploy:
				case EProjectileFlightType.DeployTrigger:
					return false;
				default:
				{
					float currentSpeed = CharacterHelper.ComputeCurrentSpeed(_targetEntity);
					float arrivedDistanceSqr = Mathf.Lerp(DefaultArrivedDistanceSqr, MaxArrivedDistanceSqr, currentSpeed / ArrivedCheckSpeedReference);
					return DecideArrivedAtTarget(_targetPosition, _projectile.Position, arrivedDistanceSqr);
				}
			}
		}

		private static bool DecideArrivedAtTarget(Vector3 _targetPosition, Vector3 _projectilePosition, float _arrivedDistanceSqr)
		{
			float distanceSquared = (_targetPosition - _projectilePosition).sqrMagnitude;
			// Strict comparison: a distance exactly on the threshold does not count as arrived.
			return distanceSquared < _arrivedDistanceSqr;
		}

		/// <summary>
		/// The aim point is chosen by the definition's projectile type, not by the flight type.
		/// </summary>
		public static Vector3 GetTargetPos(this Projectile _projectile, Character _target)
		{
			switch (_projectile.ProjectileDefinition.Definition.Type)
			{
				case ProjectileData.EProjectileType.SplinterBomb:
				case ProjectileData.EProjectileType.SmokeBomb:
					// Bombs aim at the target's position instead of an impact point on the body.
					return _target.Position;
				case ProjectileData.EProjectileType.StickyBomb:
					EProjectileFlightType flightType = (EProjectileFlightType) _projectile.EntityStats.Get_int(EStatType.Projectile_FlightType);
					return GetStickyProjectilePos(_target, flightType == EProjectileFlightType.StickyBombFront);
				case ProjectileData.EProjectileType.TripwireBomb:
				case ProjectileData.EProjectileType.JackInTheBox:
					return GetDeployProjectilePos(_target, _projectile);
				case ProjectileData.EProjectileType.BowArrow: // arrow with dodge
					return GetImpactPosWithDodge(_projectile, _target);
				default:
					return CharacterHelper.GetDefaultProjectileImpactPos(_target);
			}
		}

		/// <summary>
		/// Example with dodging: source (0,1,0) and impact (0,1,10). The impact is lifted to
		/// (0,2,10), the normalized source-to-target direction scaled by 5 is about (0,0.5,4.98),
		/// and the result is about (0,2.5,14.98).
		/// </summary>
		private static Vector3 GetImpactPosWithDodge(Projectile _projectile, Character _target)
		{
			Vector3 impactPos = CharacterHelper.GetDefaultProjectileImpactPos(_target);
			bool targetDodges = _projectile.EntityStats.Get_bool(EStatType.Projectile_TargetDodges);
			if (targetDodges)
			{
				Vector3 sourcePos = _projectile.EntityStats.Get_Vector3(EStatType.Projectile_SourcePosition);
				impactPos.y += TargetDodgeOffsetY;
				Vector3 vectorInRangeToTarget = (impactPos - sourcePos).normalized * TargetDodgeOffsetZ;
				impactPos = impactPos + vectorInRangeToTarget;

			}
			return impactPos;
		}

		private static Vector3 GetStickyProjectilePos(Character _target, bool _bombOnFront)
		{
			// The offset runs along the chest's up axis, which acts as its forward: +0.16 places
			// the bomb in front and -0.15 behind.
			float offsetZ = _bombOnFront ? 0.16f : -0.15f;
			if (_target.IsAttached)
			{
				Transform chest = _target.UnityComponentCache.Animator.GetBoneTransform(HumanBodyBones.Chest);
				return chest.position + (chest.up * offsetZ);
			}
			else if (CharacterHelper.GetDeadOrAboutToDie(_target))
			{
				// A dead or dying target gets a point just above its position, raised by
				// DefaultArrivedDistance.
				return _target.Position + new Vector3(0, DefaultArrivedDistance, 0);
			}
			else
			{
				// An unattached live target uses a fixed chest height of 1.1, with the offset
				// turned by the target's rotation.
				return  _target.Position + _target.Rotation * new Vector3(0, 1.1f, offsetZ);
			}
		}

		private static Vector3 GetDeployProjectilePos(Character _target, Projectile _projectile)
		{
			// Once the flight state is no longer Projectile_Flying, the item stays where it is.
			if (_projectile.ProjectileStateMachines.ProjectileFlight.CurrentStateType != EStateType.Projectile_Flying)
			{
				return _projectile.Position;
			}
			else if (_target.IsAttached)
			{
				Transform leftHand = GetLeftHandTransform(_target);
				// The point sits 0.1 units along the left hand's negative local x.
				return leftHand.position + leftHand.rotation * new Vector3(-0.1f, 0, 0);
			}
			else if (CharacterHelper.GetDeadOrAboutToDie(_target))
			{
				return _target.Position + new Vector3(0, DefaultArrivedDistance, 0);
			}
			else
			{
				return _target.Position + _target.Rotation * new Vector3(0, 1.1f, 0);
			}
		}

		/// <summary>
		/// Returns the position after one step of the stored flight type. Deploy flights jump
		/// straight to the target.
		/// </summary>
		public static Vector3 Interpolate(Projectile _projectile, Vector3 _position, Vector3 _target, float _deltaTime)
		{
			ProjectileStats projectileStats = _projectile.ProjectileStats;
			EProjectileFlightType flightType = (EProjectileFlightType) projectileStats.Get_int(EStatType.Projectile_FlightType);
			switch (flightType)
			{
				case EProjectileFlightType.Parabolic:
				case EProjectileFlightType.StickyBombFront:
				case EProjectileFlightType.StickyBombBack:
					return InterpolateParabolic(_projectile, _position, _target, _deltaTime);
				case EProjectileFlightType.Deploy:
				case EProjectileFlightType.DeployTrigger:
					return _target;
				default:
					return InterpolateLinear(_projectile, _position, _target, _deltaTime);
			}
		}

		private static Vector3 InterpolateLinear(Projectile _projectile, Vector3 _position, Vector3 _target, float _deltaTime)
		{
			float velocity = _projectile.ProjectileStats.Get_float(EStatType.Projectile_Speed);
			Vector3 vectorToTarget = _target - _position;
			// Moves velocity*deltaTime along the line, capped at the full distance so the step
			// never overshoots. Example: velocity 10, deltaTime 0.1 and distance 4 give a fraction
			// of 0.25, so the projectile moves 1 unit.
			_position = _position + vectorToTarget * Mathf.Min(velocity * _deltaTime / vectorToTarget.magnitude, 1);
			return _position;
		}

		/// <summary>
		/// Horizontal progress is measured from the stored source position, and the height is
		/// rebuilt from that progress each step.
		/// </summary>
		private static Vector3 InterpolateParabolic(Projectile _projectile, Vector3 _position, Vector3 _target, float _deltaTime)
		{
			float velocity = _projectile.ProjectileStats.Get_float(EStatType.Projectile_Speed);
			Vector3 sourcePos = _projectile.ProjectileStats.Get_Vector3(EStatType.Projectile_SourcePosition);
			// Use the quadratic distribution for xz displacement
			Vector3 vectorFromSource = _position - sourcePos;
			vectorFromSource.y = 0;
			Vector3 vectorToTarget = _target - sourcePos;
			vectorToTarget.y = 0;
			float totalMagnitude = vectorToTarget.magnitude;
			// Fraction of the horizontal source-to-target distance covered after this step,
			// clamped to 0..1.
			float xzPercent = Mathf.Clamp01((vectorFromSource.magnitude + velocity * _deltaTime) / totalMagnitude);

			// Use the 2nd degree polynomial roots
			float displacement = 1 - (xzPercent - 0.5f) * (xzPercent - 0.5f) * 4;
			// Scaling by distance/velocity makes the peak height equal the horizontal flight time.
			// Example: 10 units at speed 5 peaks 2 units up.
			displacement = displacement * totalMagnitude / velocity;
			_position = sourcePos + vectorToTarget * xzPercent;
			_position.y += displacement;
			// Adds the straight-line rise or fall from source height to target height, so the arc
			// ends on the target.
			_position.y += (_target.y - sourcePos.y) * xzPercent;
			return _position;
		}

		private static Transform GetLeftHandTransform(IGameEntity _entity)
		{
			// GetChildTransform searches only direct children of the entity's GameObject, so these
			// joints must sit directly under it.
			return GetChildTransform(_entity, "LeftHand_Weapon_Ref_Jnt");
		}

		private static Transform GetRightHandTransform(IGameEntity _entity)
		{
			return GetChildTransform(_entity, "RightHand_Weapon_Ref_Jnt");
		}

		private static Transform GetChildTransform(IGameEntity _entity, string _childName)
		{
			Transform tr = _entity.GameObject.FindDirectChildByName(_childName).transform;
			return tr;
		}
	}

	/// <summary>
	/// A fixed position with unit scale and identity rotation. Writes to scale and rotation are
	/// discarded.
	/// </summary>
	public class SimplePositionProvider : IPositionProvider
	{
		public SimplePositionProvider(Vector3 _position)
		{
			Position = _position;
		}

		public Vector3 Position { get; set; }
		public Vector3 Scale
		{
			get { return Vector3.one; }
			// ReSharper disable once ValueParameterNotUsed
			set { }
		}
		public Quaternion Rotation
		{
			get { return Quaternion.identity; }
			// ReSharper disable once ValueParameterNotUsed
			set { }
		}
	}
}
