/*
 * Moves a character toward a target, which can be an entity, a fixed position or a locator, by
 * following navmesh paths, and switches to parkour animation tasks when the path crosses an
 * off-mesh link. A caller sets the target with SetData or SetTarget, calls Approach once to test
 * reachability and enter Running, then calls Update repeatedly until it returns false. Update
 * decides whether to repath and calls ApproachTarget. ApproachTarget checks arrival with
 * CheckArrived, looks for links along the path with FindLink, walks to a link's start on a
 * separate path, and then starts the matching animation task and parcour state. The static path,
 * hit and link buffers are shared by every instance, so their contents only hold until the next
 * call that fills them.
 */
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using System;
using SolraDor.Utils;
using UnityEngine;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Motion
{
	public class TargetApproacher
	{
		/// <summary>
		/// Extra conditions that CheckArrived adds to the distance test. InDistance is zero, so it
		/// adds no condition, but the NavMesh obstacle raycast still runs unless
		/// AllowObstacleInPlainSight is set.
		/// </summary>
		[Flags]
		public enum EModeFlags
		{
			InDistance = 0,
			InWalkableDistance = 1,
			AtRoofEdge = 2,
			MinHeight = 4,
			AllowObstacleInPlainSight = 8,
			ThrowRaycast = 0x10
		}

		/// <summary>
		/// Reset sets Idle. Approach sets Running or Failed, and Update later sets Arrived or
		/// Failed from ApproachTarget.
		/// </summary>
		public enum EStatus
		{
			Idle,
			Running,
			Failed,
			Arrived
		}

		private const float ApproachLinkDistance = 1.5f;

		/// <summary>
		/// Squared distance at which the character counts as standing at a link's entry point.
		/// </summary>
		private const float ApproachLinkDistanceSqr = 2.25f;

		/// <summary>
		/// Search radius around each path corner when FindLink asks the manager for off-mesh links.
		/// </summary>
		private const float kMaxOffMeshLinkInaccuracy = 0.1f;

		/// <summary>
		/// Shared by all instances and cleared at the start of each FindLink call.
		/// </summary>
		private static readonly BBList<OffMeshLinkManager.OffMeshLinkOctreeEntry> s_offMeshLinkBuffer = new BBList<OffMeshLinkManager.OffMeshLinkOctreeEntry>(50);

		/// <summary>
		/// Scratch path for IsTargetReachable and the InWalkableDistance check. Its status is only
		/// meaningful right after the call that filled it.
		/// </summary>
		private static readonly NavMeshPath s_navMeshPath = new NavMeshPath();

		/// <summary>
		/// Output slot for NavMesh sampling and raycasts. CalculatePath reads its position after
		/// sampling, so it is not write-only.
		/// </summary>
		private static NavMeshHit s_dummyHit;

		private static RaycastHit s_dummyRayHit;

		/// <summary>
		/// The three target fields are read in the order ActualTargetPos uses: the locator first,
		/// then a valid target entity, then m_targetPosition.
		/// </summary>
		private EntityId m_sourceEntityId = EntityId.InvalidId;

		private EntityId m_targetEntityId = EntityId.InvalidId;

		private Vector3 m_targetPosition;

		private Locator m_targetLocator;

		/// <summary>
		/// Path to the final target. FindLink also scans its corners for links.
		/// </summary>
		private readonly NavMeshPath m_pathToTarget = new NavMeshPath();

		/// <summary>
		/// Path to the entry point of m_ApproachedLink only, kept apart so it does not overwrite
		/// m_pathToTarget.
		/// </summary>
		private readonly NavMeshPath m_pathToLink = new NavMeshPath();

		/// <summary>
		/// Drives periodic repathing in Update.
		/// </summary>
		private readonly SimpleGameTimer m_updateTimer = new SimpleGameTimer();

		private EStatus m_status;

		/// <summary>
		/// Set once a link animation is started, so the next ApproachTarget after parkour forces a
		/// repath and forgets the link.
		/// </summary>
		private bool m_wasInParcour;

		/// <summary>
		/// Link being walked to. It stays set across Updates, so the approach continues even when
		/// FindLink no longer reports it, until a forced repath clears it.
		/// </summary>
		private OffMeshLinkEntity m_ApproachedLink;

		/// <summary>
		/// The end of the link that the character enters from: its start, or its end for a reversed
		/// bidirectional link.
		/// </summary>
		private Vector3 m_ApproachedLinkPos;

		public EntityId SourceEntityId => m_sourceEntityId;

		public EntityId TargetEntityId => m_targetEntityId;

		public Vector3 TargetPosition => m_targetPosition;

		public Locator TargetLocator => m_targetLocator;

		public EModeFlags ModeFlags
		{
			get;
			set;
		}

		/// <summary>
		/// Repath interval passed to the timer. If it is zero or less, StartTimer only resets the
		/// timer, and Update treats a timer that is not running as due, so every Update recomputes
		/// the path.
		/// </summary>
		public float UpdateInterval
		{
			get;
			set;
		}

		/// <summary>
		/// The locator's transform wins when set. Otherwise TryGetEntityApproachPosition returns
		/// the target entity's position or the stored position.
		/// </summary>
		public Vector3 ActualTargetPos
		{
			get
			{
				if (m_targetLocator != null)
				{
					return m_targetLocator.Position.transform.position;
				}
				return TryGetEntityApproachPosition();
			}
		}

		public EMovementSpeed SpeedType
		{
			get;
			set;
		}

		/// <summary>
		/// A positive value makes FollowPath use it as an explicit speed. Otherwise SpeedType is
		/// used, through ChooseSpeedFromProfile. Reset sets it to -1, and the enum-speed SetData
		/// overloads set it to 0.
		/// </summary>
		public float SpeedValue
		{
			get;
			set;
		}

		/// <summary>
		/// Squared arrival radius. float.MaxValue, the Reset default, makes CheckArrived use 0.5
		/// instead, which is about 0.71 units.
		/// </summary>
		public float ApproachDistanceSqr
		{
			get;
			set;
		}

		/// <summary>
		/// Squared distance beyond which IsTargetReachable reports false without pathing.
		/// </summary>
		public float AbortDistanceSqr
		{
			get;
			set;
		}

		/// <summary>
		/// Used only with MinHeight in CheckArrived.
		/// </summary>
		public float ApproachHeight
		{
			get;
			set;
		}

		public EStartIdleAnimAfterTaskPolicy StartIdleAnimAfterTaskPolicy
		{
			get;
			set;
		}

		/// <summary>
		/// Passed to StartFollowPath for the final target. Link approaches always pass true
		/// instead.
		/// </summary>
		public bool RetainPathOnCancel
		{
			get;
			set;
		}

		public NavMeshPath PathToTarget => m_pathToTarget;

		public EStatus Status => m_status;

		public bool HasArrived => Status == EStatus.Arrived;

		private WeaponHandler.WeaponDesc m_rangedWeapon;

		/// <summary>
		/// Recomputes a path on every read and overwrites s_navMeshPath. It is true only when the
		/// target is inside the abort distance and a complete path exists on the auto-passable
		/// layers. For example, with AbortDistanceSqr 100 and a target 12 units away, 144 is not
		/// below 100, so it returns false.
		/// </summary>
		public bool IsTargetReachable
		{
			get
			{
				Character entity = m_sourceEntityId.GetEntity<Character>();
				Vector3 position = entity.Position;
				Vector3 toTarget = ActualTargetPos - position;
				if (toTarget.sqrMagnitude < AbortDistanceSqr)
				{
					if (CalculatePath(entity, s_navMeshPath, ActualTargetPos, _recompute: true, CharacterHelper.GetAutoPassableNavMeshLayerMask(entity)))
					{
						return s_navMeshPath.status == NavMeshPathStatus.PathComplete;
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// UpdateInterval is set here because Reset never touches it. Like RetainPathOnCancel, it
		/// survives Reset and SetData.
		/// </summary>
		public TargetApproacher()
		{
			UpdateInterval = 0f;
			Reset();
		}

		/// <summary>
		/// Each SetData overload calls Reset first, so ModeFlags, ApproachHeight and the idle
		/// policy return to their defaults and must be set after SetData. The enum-speed overloads
		/// set SpeedValue to 0 so the speed type is used.
		/// </summary>
		public void SetData(EntityId _source, EntityId _target, EMovementSpeed _speed, float _distanceSqr, float _abortDistanceSqr = float.MaxValue)
		{
			Reset();
			m_sourceEntityId = _source;
			m_targetEntityId = _target;
			ApproachDistanceSqr = _distanceSqr;
			AbortDistanceSqr = _abortDistanceSqr;
			SpeedType = _speed;
			SpeedValue = 0f;
		}

		public void SetData(EntityId _source, Vector3 _target, EMovementSpeed _speed, float _distanceSqr)
		{
			Reset();
			m_sourceEntityId = _source;
			m_targetPosition = _target;
			m_targetEntityId = EntityId.InvalidId;
			ApproachDistanceSqr = _distanceSqr;
			AbortDistanceSqr = float.MaxValue;
			SpeedType = _speed;
			SpeedValue = 0f;
		}

		public void SetData(EntityId _source, Locator _target, EMovementSpeed _speed, float _distanceSqr)
		{
			Reset();
			m_sourceEntityId = _source;
			m_targetLocator = _target;
			ApproachDistanceSqr = _distanceSqr;
			AbortDistanceSqr = float.MaxValue;
			SpeedType = _speed;
			SpeedValue = 0f;
		}

		/// <summary>
		/// Sets SpeedType to Custom. If _speedValue is zero or less, ChooseSpeedFromProfile derives
		/// the speed from the player profile instead.
		/// </summary>
		public void SetData(EntityId _source, Vector3 _target, float _speedValue, float _distanceSqr)
		{
			Reset();
			m_sourceEntityId = _source;
			m_targetPosition = _target;
			m_targetEntityId = EntityId.InvalidId;
			ApproachDistanceSqr = _distanceSqr;
			AbortDistanceSqr = float.MaxValue;
			SpeedType = EMovementSpeed.Custom;
			SpeedValue = _speedValue;
		}

		/// <summary>
		/// _abortDistance is stored unchanged in AbortDistanceSqr, which is compared against
		/// squared distances.
		/// </summary>
		public void SetData(EntityId _source, Vector3 _target, float _speedValue, float _distanceSqr, float _abortDistance)
		{
			Reset();
			m_sourceEntityId = _source;
			m_targetPosition = _target;
			m_targetEntityId = EntityId.InvalidId;
			ApproachDistanceSqr = _distanceSqr;
			AbortDistanceSqr = _abortDistance;
			SpeedType = EMovementSpeed.Custom;
			SpeedValue = _speedValue;
		}

		/// <summary>
		/// Switches the target without touching speed, flags or status. The link state is cleared,
		/// and both paths are emptied so the next Update repaths, because empty corners force it.
		/// </summary>
		public void SetTarget(EntityId _target)
		{
			m_targetPosition = Vector3.zero;
			m_targetLocator = null;
			m_targetEntityId = _target;
			m_wasInParcour = false;
			m_ApproachedLink = null;
			m_pathToTarget.ClearCorners();
			m_pathToLink.ClearCorners();
		}

		public void SetTarget(Vector3 _target)
		{
			m_targetPosition = _target;
			m_targetLocator = null;
			m_targetEntityId = EntityId.InvalidId;
			m_wasInParcour = false;
			m_ApproachedLink = null;
			m_pathToTarget.ClearCorners();
			m_pathToLink.ClearCorners();
		}

		public void SetTarget(Locator _target)
		{
			m_targetPosition = Vector3.zero;
			m_targetLocator = _target;
			m_targetEntityId = EntityId.InvalidId;
			m_wasInParcour = false;
			m_ApproachedLink = null;
			m_pathToTarget.ClearCorners();
			m_pathToLink.ClearCorners();
		}

		/// <summary>
		/// Starts the approach only if IsTargetReachable passes. When it does, it also sheathes an
		/// unsheathed ranged weapon and remembers the weapon description, so ApproachTarget can
		/// wait while that weapon's unsheathed animation state machine is still playing.
		/// </summary>
		public void Approach()
		{
			m_pathToTarget.ClearCorners();
			m_pathToLink.ClearCorners();
			m_wasInParcour = false;
			m_ApproachedLink = null;
			if (IsTargetReachable)
			{
				StartTimer();
				m_status = EStatus.Running;
				Character entity = m_sourceEntityId.GetEntity<Character>();
				ICharacterDrawRangedWeaponCarrier characterDrawRangedWeaponCarrier = entity.StateMachines as ICharacterDrawRangedWeaponCarrier;
				if (characterDrawRangedWeaponCarrier != null && characterDrawRangedWeaponCarrier.CharacterDrawRangedWeapon != null)
				{
					CharacterDrawWeaponRanged characterDrawRangedWeapon = characterDrawRangedWeaponCarrier.CharacterDrawRangedWeapon;
					WeaponHandler weaponHandler = characterDrawRangedWeapon.GetWeaponHandler();
					if (weaponHandler != null)
					{
						m_rangedWeapon = weaponHandler.CurrentWeaponDesc;
						if (m_rangedWeapon != null && characterDrawRangedWeapon.ChosenWeaponState == EWeaponState.Unsheathed)
						{
							CharacterHelper.ChooseWeaponState(entity, characterDrawRangedWeapon.WeaponCatgory, EWeaponState.Sheathed);
						}
					}
				}
			}
			else
			{
				m_status = EStatus.Failed;
			}
		}

		/// <summary>
		/// Returns true while the approach is still Running. A dead or dying character resets the
		/// whole approacher to Idle.
		/// </summary>
		public bool Update(bool _forceRecomputePath = false)
		{
			if (m_status != EStatus.Running)
			{
				return false;
			}
			Character entity = m_sourceEntityId.GetEntity<Character>();
			if (CharacterHelper.GetDeadOrAboutToDie(entity))
			{
				Reset();
				return false;
			}
			// Repaths when there is no path yet, when the timer is not running (interval zero or
			// less, or just reset), when the interval has elapsed, or when the caller asks. For
			// example, with UpdateInterval 0.5 the path is recomputed roughly every 0.5 timer
			// units and reused in between.
			bool forceRepathing = m_pathToTarget.corners.Length == 0 || !m_updateTimer.IsRunning || m_updateTimer.IsFinished || _forceRecomputePath;
			m_status = ApproachTarget(forceRepathing);
			if (m_status == EStatus.Running)
			{
				if (m_updateTimer.IsFinished)
				{
					StartTimer();
				}
			}
			else
			{
				// Stopping for any reason clears the timer, so a later Approach starts fresh.
				m_updateTimer.Reset();
			}
			return m_status == EStatus.Running;
		}

		/// <summary>
		/// Leaves UpdateInterval and RetainPathOnCancel unchanged.
		/// </summary>
		public void Reset()
		{
			ModeFlags = EModeFlags.InDistance;
			m_sourceEntityId = EntityId.InvalidId;
			m_targetEntityId = EntityId.InvalidId;
			m_targetPosition = Vector3.zero;
			m_targetLocator = null;
			ApproachDistanceSqr = float.MaxValue;
			AbortDistanceSqr = float.MaxValue;
			ApproachHeight = 0f;
			StartIdleAnimAfterTaskPolicy = EStartIdleAnimAfterTaskPolicy.DontCare;
			m_updateTimer.Reset();
			m_status = EStatus.Idle;
			SpeedType = EMovementSpeed.Walk;
			SpeedValue = -1f;
			m_pathToTarget.ClearCorners();
			m_pathToLink.ClearCorners();
			m_wasInParcour = false;
			m_ApproachedLink = null;
			m_rangedWeapon = null;
		}

		/// <summary>
		/// Re-tests arrival without moving the character, so it can return false before Update has
		/// set Arrived.
		/// </summary>
		public bool CheckIsRunning()
		{
			if (Status != EStatus.Running)
			{
				return false;
			}
			return !CheckArrived(ActualTargetPos, ApproachDistanceSqr, ModeFlags);
		}

		/// <summary>
		/// Arrival is tested first. A character that is not attached simply follows the path. An
		/// attached one returns Running without moving while a parkour task or parcour state is
		/// active, or while the remembered weapon's unsheathed animation state machine is playing.
		/// </summary>
		private EStatus ApproachTarget(bool _forceRepathing)
		{
			if (CheckArrived(ActualTargetPos, ApproachDistanceSqr, ModeFlags))
			{
				return EStatus.Arrived;
			}
			EStatus status = EStatus.Failed;
			Character entity = m_sourceEntityId.GetEntity<Character>();
			if (entity.IsAttached)
			{
				AnimationController animationController = entity.UnityComponentCache.AnimationController;
				IStateMachine mainStateMachine = CharacterHelper.GetMainStateMachine(entity);
				bool inParcourOrUnsheathing = animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) is IParkourAnimation || (mainStateMachine != null && mainStateMachine.CurrentStateType == EStateType.CombatCharacterMain_Parcour);
				if (!inParcourOrUnsheathing && m_rangedWeapon != null && m_rangedWeapon.UnsheathedAnimStateMachine != null)
				{
					AnimatorStateMachineStatic.StateMachine currentStateMachine = animationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base);
					inParcourOrUnsheathing = currentStateMachine != null && currentStateMachine.CompareNameHash(m_rangedWeapon.UnsheathedAnimStateMachine);
				}
				if (!inParcourOrUnsheathing)
				{
					// After parkour ends, the old path and link no longer match the character's
					// position, so both are recomputed.
					bool forceRepath = _forceRepathing || m_wasInParcour;
					if (forceRepath)
					{
						m_ApproachedLink = null;
					}
					// Uses the auto-passable layers. With a recompute this can succeed for a
					// partial path; without one it needs the stored path to be complete.
					if (CalculatePath(m_pathToTarget, ActualTargetPos, forceRepath))
					{
						Vector3 linkPosition = Vector3.zero;
						GameObject gameObject = FindLink(out linkPosition);
						// Either a link lies on the current path, or an earlier link is still
						// being approached.
						if (gameObject != null || m_ApproachedLink != null)
						{
							EnemyCharacter enemyCharacter = entity as EnemyCharacter;
							// Enemies with a ranged weapon unsheathed or animating do not walk to
							// the link. The status below still stays Running, so they wait.
							if (enemyCharacter == null || !EnemyHelper.GetIsRangedUnsheathedOrInAnim(enemyCharacter, EWeaponType.Invalid))
							{
								// A newly found link replaces the remembered one. Otherwise the
								// remembered link is kept.
								m_ApproachedLink = ((gameObject == null) ? m_ApproachedLink : HotspotService.Instance.OffMeshLinkManager.GetEntity(gameObject));
								if (gameObject != null)
								{
									m_ApproachedLinkPos = linkPosition;
								}
								// ApproachLinkDistanceSqr is 1.5 squared. The path
								// to the link start is recomputed on every call on the walkable
								// layers only, kept in m_pathToLink, and never starts an idle
								// animation at its end.
								EStatus linkStatus = FollowPath(m_ApproachedLinkPos, ApproachLinkDistanceSqr, _forceRepathing: true, ModeFlags & ~EModeFlags.InWalkableDistance, EStartIdleAnimAfterTaskPolicy.No, _retainPathOnCancel: true, NavMeshLayers.WalkableLayerMaskPreset, m_pathToLink);
								// At the link entry, the animation task matching the link type is
								// started. Any link type not listed starts no task, but the
								// parcour state is still entered.
								if (linkStatus == EStatus.Arrived)
								{
									m_pathToLink.ClearCorners();
									switch (m_ApproachedLink.LinkType)
									{
									case eLinkType.JumpDown:
										animationController.TaskManager.CreateAnimationTaskJumpDown(m_ApproachedLink);
										break;
									case eLinkType.Climb:
										animationController.TaskManager.CreateAnimationTaskClimb(m_ApproachedLink);
										break;
									case eLinkType.Balance:
										animationController.TaskManager.CreateAnimationTaskBalance(m_ApproachedLink);
										break;
									case eLinkType.JumJump:
										animationController.TaskManager.CreateAnimationTaskJumpHorizontal(m_ApproachedLink);
										break;
									case eLinkType.Vault:
										animationController.TaskManager.CreateAnimationTaskRunPassOver(m_ApproachedLink);
										break;
									case eLinkType.VaultDown:
										animationController.TaskManager.CreateAnimationTaskRunPassOverDown(m_ApproachedLink);
										break;
									case eLinkType.ParkourSequence:
										animationController.TaskManager.CreateAnimationTaskParkourSequence(m_ApproachedLink);
										break;
									}
									m_wasInParcour = true;
									IEnemyMainCarrier enemyMainCarrier = entity.StateMachines as IEnemyMainCarrier;
									if (enemyMainCarrier != null)
									{
										EnterParcour<EnemyCharacter, EnemyMain>(enemyMainCarrier.EnemyMain, animationController);
									}
									else if (entity.StateMachines is IPlayerMainCarrier playerMainCarrier)
									{
										PlayerMain playerMain = playerMainCarrier.PlayerMain;
										// The player's parcour payload receives the link's end
										// position before the state is entered.
										PlayerMain.ParcourState.ParcourPayload payload = playerMain.GetPayload<PlayerMain.ParcourState.ParcourPayload>(EStateType.CombatCharacterMain_Parcour);
										payload.ParcourDestination = m_ApproachedLink.EndPosition;
										EnterParcour<AssassinCharacter, PlayerMain>(playerMain, animationController);
									}
									// Cleared so that the next pass rediscovers links from a fresh
									// path, which m_wasInParcour forces.
									m_ApproachedLink = null;
								}
							}
							// Whatever FollowPath returned for the link, the approach as a whole
							// stays Running while a link is in play.
							status = EStatus.Running;
						}
						else
						{
							status = FollowPath(ActualTargetPos, ApproachDistanceSqr, _forceRepathing, ModeFlags, StartIdleAnimAfterTaskPolicy, RetainPathOnCancel);
							m_wasInParcour = false;
						}
					}
					else
					{
						status = EStatus.Failed;
					}
				}
				else
				{
					status = EStatus.Running;
				}
			}
			else
			{
				status = FollowPath(ActualTargetPos, ApproachDistanceSqr, _forceRepathing, ModeFlags, StartIdleAnimAfterTaskPolicy, RetainPathOnCancel);
				m_wasInParcour = false;
			}
			return status;
		}

		/// <summary>
		/// Scans m_pathToTarget's corners in order and returns the first unblocked link that joins
		/// corner i to corner i+1. It matches either start to end, or end to start on a
		/// bidirectional link. linkPosition is set to the matched entry end. The last corner cannot
		/// begin a link, and null is returned when none match.
		/// </summary>
		private GameObject FindLink(out Vector3 linkPosition)
		{
			GameObject result = null;
			linkPosition = Vector3.zero;
			s_offMeshLinkBuffer.Clear();
			for (int i = 0; result == null && i < m_pathToTarget.corners.Length; i++)
			{
				HotspotService.Instance.OffMeshLinkManager.FindOffMeshLinks(m_pathToTarget.corners[i], kMaxOffMeshLinkInaccuracy, s_offMeshLinkBuffer);
				if (s_offMeshLinkBuffer.Count <= 0)
				{
					continue;
				}
				int linkIndex = 0;
				while (result == null && linkIndex < s_offMeshLinkBuffer.Count)
				{
					OffMeshLink offMeshLink = s_offMeshLinkBuffer[linkIndex].OffMeshLink;
					Vector3 position = offMeshLink.startTransform.position;
					OffMeshLinkManager offMeshLinkManager = HotspotService.Instance.OffMeshLinkManager;
					if (LinkPosClose(position, m_pathToTarget.corners[i]))
					{
						if (i < m_pathToTarget.corners.Length - 1 && LinkPosClose(offMeshLink.endTransform.position, m_pathToTarget.corners[i + 1]) && !offMeshLinkManager.IsOffMeshLinkBlocked(offMeshLink, _isReversed: false))
						{
							result = s_offMeshLinkBuffer[linkIndex].Link;
							linkPosition = position;
						}
					}
					else
					{
						position = offMeshLink.endTransform.position;
						if (offMeshLink.biDirectional && LinkPosClose(position, m_pathToTarget.corners[i]) && i < m_pathToTarget.corners.Length - 1 && LinkPosClose(offMeshLink.startTransform.position, m_pathToTarget.corners[i + 1]) && !offMeshLinkManager.IsOffMeshLinkBlocked(offMeshLink, _isReversed: true))
						{
							result = s_offMeshLinkBuffer[linkIndex].Link;
							linkPosition = position;
						}
					}
					linkIndex++;
				}
			}
			return result;
		}

		/// <summary>
		/// The threshold is about 0.1 squared, so the points must lie within 0.1 units, the same as
		/// kMaxOffMeshLinkInaccuracy.
		/// </summary>
		private static bool LinkPosClose(Vector3 _a, Vector3 _b)
		{
			return (_a - _b).sqrMagnitude < 0.010000001f;
		}

		/// <summary>
		/// Only the Custom speed consults the player profile. If the source has no profile, Verify
		/// fails and Custom is returned unchanged. FollowPath calls this only when SpeedValue is
		/// zero or less.
		/// </summary>
		private EMovementSpeed ChooseSpeedFromProfile()
		{
			if (SpeedType == EMovementSpeed.Custom)
			{
				IPlayerProfileCarrierEntity playerProfileCarrierEntity = SourceEntityId.TryGetEntity<IPlayerProfileCarrierEntity>();
				if (Assets.Scripts.Engine.Helpers.Verify(playerProfileCarrierEntity != null))
				{
					return playerProfileCarrierEntity.PlayerProfileCarrier.PlayerProfile.CurrentStateType.ToPlayerSpeed((playerProfileCarrierEntity as IPlayerStatsCarrier));
				}
				return SpeedType;
			}
			return SpeedType;
		}

		/// <summary>
		/// Each test runs only if the ones before it passed, and a running parkour animation always
		/// means not arrived. For example, with ApproachDistanceSqr 4 and InWalkableDistance set,
		/// the character must be within 2 units in a straight line and have a complete walkable
		/// path no longer than 2, measured to ActualTargetPos.
		/// </summary>
		private bool CheckArrived(Vector3 _targetPos, float _approachDistanceSqr, EModeFlags _modeFlags)
		{
			Character entity = SourceEntityId.GetEntity<Character>();
			Vector3 position = entity.Position;
			Vector3 fromTarget = position - _targetPos;
			float arriveDistanceSqr = (_approachDistanceSqr == float.MaxValue) ? 0.5f : _approachDistanceSqr;
			bool arrived = false;
			if (entity.IsAttached)
			{
				Character entity2 = m_sourceEntityId.GetEntity<Character>();
				AnimationController animationController = entity2.UnityComponentCache.AnimationController;
				arrived = !(animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) is IParkourAnimation);
			}
			else
			{
				arrived = true;
			}
			if (arrived)
			{
				arrived = fromTarget.sqrMagnitude <= arriveDistanceSqr;
			}
			if (arrived && (_modeFlags & EModeFlags.InWalkableDistance) == EModeFlags.InWalkableDistance)
			{
				arrived = (CalculatePath(s_navMeshPath, ActualTargetPos, _recompute: true, NavMeshLayers.WalkableLayerMaskPreset) && s_navMeshPath.status == NavMeshPathStatus.PathComplete && s_navMeshPath.CalculateLength() <= Math.Sqrt(arriveDistanceSqr));
			}
			if (arrived && (_modeFlags & EModeFlags.AtRoofEdge) == EModeFlags.AtRoofEdge)
			{
				arrived = ParcourHelper.IsAtRoofEdge(entity);
			}
			if (arrived && (_modeFlags & EModeFlags.MinHeight) == EModeFlags.MinHeight)
			{
				// fromTarget points from the target to the character, so this asks that the character
				// be at least ApproachHeight above the target.
				arrived = (fromTarget.y >= ApproachHeight);
			}
			// NavMesh.Raycast returns true when something blocks the walkable line, so arrival
			// needs a clear line unless AllowObstacleInPlainSight is set.
			if (arrived && (_modeFlags & EModeFlags.AllowObstacleInPlainSight) == 0)
			{
				arrived = !NavMesh.Raycast(entity.Position, _targetPos, out s_dummyHit, NavMeshLayers.WalkableLayerMaskPreset);
			}
			// Checks line of sight head to head against static colliders in two legs. The first
			// leg is a flat ray of length 1 from the source head; the second runs from the end of
			// that ray to the target head. If the heads are within 0.01 horizontally, only the
			// second leg is cast, from the head itself. Head height is the Head bone when
			// attached, and 1.15 above the position otherwise.
			if (arrived && (_modeFlags & EModeFlags.ThrowRaycast) == EModeFlags.ThrowRaycast)
			{
				Vector3 targetHead = _targetPos + new Vector3(0f, 1.15f, 0f);
				Vector3 sourceHead;
				if (entity.IsAttached)
				{
					Character entity3 = m_sourceEntityId.GetEntity<Character>();
					Animator animator = entity3.UnityComponentCache.Animator;
					sourceHead = animator.GetBoneTransform(HumanBodyBones.Head).position;
				}
				else
				{
					sourceHead = entity.Position + new Vector3(0f, 1.15f, 0f);
				}
				Vector3 ray = new Vector3(targetHead.x - sourceHead.x, 0f, targetHead.z - sourceHead.z);
				float magnitude = ray.magnitude;
				Vector3 rayStart = sourceHead;
				if (magnitude > 0.01f)
				{
					ray /= magnitude;
					magnitude = 1f;
					ray *= magnitude;
					rayStart = sourceHead + ray;
					arrived = !Physics.Raycast(sourceHead, ray, out s_dummyRayHit, magnitude, (int)Layers.StaticCollidersLayersMaskPreset);
				}
				if (arrived)
				{
					ray = targetHead - rayStart;
					magnitude = ray.magnitude;
					if (magnitude > 0.01f)
					{
						arrived = !Physics.Raycast(rayStart, ray / magnitude, out s_dummyRayHit, magnitude, (int)Layers.StaticCollidersLayersMaskPreset);
					}
				}
			}
			return arrived;
		}

		/// <summary>
		/// Follows toward the final target on the auto-passable layers using m_pathToTarget.
		/// </summary>
		private EStatus FollowPath(Vector3 _targetPos, float _approachDistanceSqr, bool _forceRepathing, EModeFlags _modeFlags, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, bool _retainPathOnCancel)
		{
			Character entity = SourceEntityId.GetEntity<Character>();
			return FollowPath(_targetPos, _approachDistanceSqr, _forceRepathing, _modeFlags, _startIdleWhenFinishedPolicy, _retainPathOnCancel, CharacterHelper.GetAutoPassableNavMeshLayerMask(entity), m_pathToTarget);
		}

		/// <summary>
		/// Arrival wins first. Then the path must be complete, not partial, for following to start.
		/// StartFollowPath is called on every call that has such a path, even when the path was not
		/// recomputed. Running means following was started, and Failed means no complete path.
		/// </summary>
		private EStatus FollowPath(Vector3 _targetPos, float _approachDistanceSqr, bool _forceRepathing, EModeFlags _modeFlags, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, bool _retainPathOnCancel, int _layerMask, NavMeshPath _path)
		{
			if (CheckArrived(_targetPos, _approachDistanceSqr, _modeFlags))
			{
				return EStatus.Arrived;
			}
			bool pathFound = CalculatePath(_path, _targetPos, _forceRepathing, _layerMask) && _path.status == NavMeshPathStatus.PathComplete;
			if (pathFound)
			{
				Character entity = SourceEntityId.GetEntity<Character>();
				if (SpeedValue > 0f)
				{
					CharacterHelper.StartFollowPath(entity, SpeedValue, _path, _retainPathOnCancel, _startIdleWhenFinishedPolicy, _approachDistanceSqr, _layerMask);
				}
				else
				{
					EMovementSpeed speedType = ChooseSpeedFromProfile();
					CharacterHelper.StartFollowPath(entity, speedType, _path, _retainPathOnCancel, _startIdleWhenFinishedPolicy, _approachDistanceSqr, _layerMask);
				}
			}
			return pathFound ? EStatus.Running : EStatus.Failed;
		}

		/// <summary>
		/// Without _recompute, it only reports whether the existing path is complete. With it, the
		/// target is snapped to the navmesh and a path is tried from the character. If that fails,
		/// the character's position is snapped and tried again. A true result can still be a
		/// partial path, so callers that need a full route check its status.
		/// </summary>
		private static bool CalculatePath(Character _character, NavMeshPath _path, Vector3 _targetPos, bool _recompute, int _layerMask)
		{
			if (_recompute)
			{
				if (!NavigationHelper.CascadingSamplePosition(_targetPos, out s_dummyHit, _layerMask))
				{
					return false;
				}
				_targetPos = s_dummyHit.position;
				if (NavMesh.CalculatePath(_character.Position, _targetPos, _layerMask, _path))
				{
					return true;
				}
				if (!NavigationHelper.CascadingSamplePosition(_character.Position, out s_dummyHit, _layerMask))
				{
					return false;
				}
				return NavMesh.CalculatePath(s_dummyHit.position, _targetPos, _layerMask, _path);
			}
			return _path.status == NavMeshPathStatus.PathComplete;
		}

		/// <summary>
		/// Uses the source character's auto-passable layer mask.
		/// </summary>
		private bool CalculatePath(NavMeshPath _path, Vector3 _targetPos, bool _recompute)
		{
			Character entity = m_sourceEntityId.GetEntity<Character>();
			return CalculatePath(entity, _path, _targetPos, _recompute, CharacterHelper.GetAutoPassableNavMeshLayerMask(entity));
		}

		/// <summary>
		/// Uses an explicit mask, such as the walkable preset for link approaches.
		/// </summary>
		private bool CalculatePath(NavMeshPath _path, Vector3 _targetPos, bool _recompute, int _layerMask)
		{
			Character entity = m_sourceEntityId.GetEntity<Character>();
			return CalculatePath(entity, _path, _targetPos, _recompute, _layerMask);
		}

		/// <summary>
		/// A non-positive interval leaves the timer reset, which Update treats as a reason to
		/// repath every call.
		/// </summary>
		private void StartTimer()
		{
			if (UpdateInterval > 0f)
			{
				m_updateTimer.Start(UpdateInterval);
			}
			else
			{
				m_updateTimer.Reset();
			}
		}

		/// <summary>
		/// Enters Parcour through a delay state tied to the current base-layer animation task. A
		/// character hiding in a patrol gets Roaming as both follow-up states. Otherwise both
		/// follow-up states are its current state.
		/// </summary>
		private static void EnterParcour<TEntity, TStateMachine>(StateMachineBase<TEntity, TStateMachine> _mainStatemachine, AnimationController _animController) where TEntity : IGameEntity, IStateMachinesCarrier where TStateMachine : StateMachineBase<TEntity, TStateMachine>
		{
			if (_mainStatemachine.CurrentStateType == EStateType.PlayerMain_HidingInPatrol)
			{
				DelayState.EnterCallbackDelayState(_mainStatemachine, EStateType.CombatCharacterMain_Parcour, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, _animController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base), AnimationTaskManager.ELayer.Base, true);
			}
			else
			{
				DelayState.EnterCallbackDelayState(_mainStatemachine, EStateType.CombatCharacterMain_Parcour, _mainStatemachine.CurrentStateType, _mainStatemachine.CurrentStateType, _animController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base), AnimationTaskManager.ELayer.Base, true);
			}
		}

		/// <summary>
		/// For a valid entity target, it returns the entity's position, or for a Patrol the
		/// formation's current member center. Otherwise it returns the stored position, which is
		/// zero after Reset or after the entity and locator SetTarget overloads.
		/// </summary>
		private Vector3 TryGetEntityApproachPosition()
		{
			if (m_targetEntityId.IsValid)
			{
				IPositionEntity positionEntity = m_targetEntityId.TryGetEntity<IPositionEntity>();
				Patrol patrol = positionEntity as Patrol;
				Vector3 result = positionEntity.Position;
				if (patrol != null)
				{
					result = patrol.PatrolComponent.Formation.CalcCurrentMemberCenter();
				}
				return result;
			}
			return m_targetPosition;
		}
	}
}
