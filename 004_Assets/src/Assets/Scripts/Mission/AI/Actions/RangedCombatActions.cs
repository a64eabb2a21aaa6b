	/*
	 * Behavior-tree actions for an NPC's ranged combat: drawing and aiming a ranged weapon, firing
	 * bow arrows, throwing daggers, and strafing to keep or regain a line of sight to the target.
	 * Each Action method returns a behavior return code and works through the animation task
	 * manager when the character is attached, or falls back to direct logic when it is not.
	 * Per-NPC state lives in RuntimeData: a charging timer that gates shots and a keep-charging
	 * timer that holds the weapon ready. Projectiles come from PerformRangedAttack, and one that
	 * is not dodged calls back into OnRangedAttackHit, which applies damage, parkour interruption,
	 * hit animation and sound to the player.
	 */
	using System;
	
	using UnityEngine;
	
	using AcierProtocol;
	using Database;
	using SolraDor;
	using SolraDor.Debug;
	using SolraDor.Messenger;
	using SolraDor.Utils;
	using SolraDor.Utils.Extensions;
	using SharedBaseLib.System;
	
	using NpcBehavior = Assets.Scripts.Mission.AI.NpcBehavior;
	
	using Mission = Assets.Scripts.Mission;
	using Stats = Assets.Scripts.Mission.Logic.Stats;
	using Tasks = Assets.Scripts.Animation.Tasks;
	using Utilities = Assets.Scripts.Mission.Utilities;
	using EStatType = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;
	
	using Assets.Scripts.Audio;
	using Assets.Scripts.Animation;
	using Assets.Scripts.Animation.Tasks;
	using Assets.Scripts.Mission.AI.Helper;
	using Assets.Scripts.Mission.Definitions;
	using Assets.Scripts.Mission.Logic;
	using Assets.Scripts.Mission.Logic.Combat;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.Stats;
	using Assets.Scripts.Mission.Logic.StateMachines;
	
	
	namespace Assets.Scripts.Mission.AI.Actions
	{
		// inside the namespace, so that the alias wins over the namespace Assets.Scripts.Mission.AI.BehaviorLibrary
		using BehaviorLibrary = Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
		/// <summary>
		/// Stateless per tree holder; every per-NPC value is read from NpcRuntimeData, so one
		/// instance can serve its NPC's tree without holding combat state in fields.
		/// </summary>
		public class RangedCombatActions : NpcBehavior.NpcBehaviorComponent
		{
			
			
			///// Constants /////
			
			// Visual effects
			private const string HitEffectName = "bloodHitBack";
			
			// Strafing
			private const float StrafeFactorMin = 1f;
			/// <summary>
			/// Multipliers on the NPC's Normal detection distance that bound the Z strafe ramp
			/// while the target is in sight, e.g. 10 m gives a 10 to 12 m ramp.
			/// </summary>
			private const float StrafeFactorMax = 1.2f;
			
			// Strafing in ranged combat and out of range for front attacks
			private const float StrafeFactorMinNoLoS = 0.5f;
			/// <summary>
			/// Used instead when sight is blocked; the lower minimum lets the NPC start backing off
			/// at half the combat distance.
			/// </summary>
			private const float StrafeFactorMaxNoLoS = 1.2f;
			
			// Strafe X
			private const int StrafeXStepCount = 8;
			/// <summary>
			/// Lateral probes go out in steps of this size, so eight steps reach at most 4 m to
			/// each side.
			/// </summary>
			private const float StrafeXMetersPerStep = 0.5f;
			/// <summary>
			/// The X strafe speed factor runs from base + rest * step / count, giving 0.5625 at
			/// step 1 up to 1.0 at step 8.
			/// </summary>
			private const float StrafeBaseFactorX = 0.5f;
			private const float StrafeBaseFactorXRest = 0.5f;
			
			// Strafe Z
			private const float StrafeBaseFactorZ = 0.5f;
			/// <summary>
			/// The Z factor likewise stays between 0.5 and 1.0 over the distance ramp.
			/// </summary>
			private const float StrafeBaseFactorZRest = 0.5f;
			/// <summary>
			/// Distance of the nav mesh probe point ahead of the NPC, how far
			/// NavMesh.SamplePosition may search around it, and how far the found point may lie
			/// from it horizontally.
			/// </summary>
			private const float StrafeZNavCheckDist = 0.5f;
			private const float StrafeZNavCheckSampleDist = 1.5f;
			private const float StrafeZNavCheckXZDist = 0.25f;
			/// <summary>
			/// Kept squared so the check can compare against DistanceXZSquared without a square
			/// root; 0.25 m becomes 0.0625.
			/// </summary>
			private const float StrafeZNavCheckXZDistSqr = StrafeZNavCheckXZDist * StrafeZNavCheckXZDist;
			
			// Line of Sight
			private const float PlayerRadius = 1.25f;
			/// <summary>
			/// Far line-of-sight rays also hit the Character layer, so another character standing
			/// in between blocks the shot; near rays use only static colliders.
			/// </summary>
			public static readonly int s_losRycastLayerMask = (int)LayerMaskExtensions.AddLayers(Layers.StaticCollidersLayersMaskPreset, "Character");
			public static readonly int s_losRycastLayerMaskNear = (int)Layers.StaticCollidersLayersMaskPreset;
			
			
			
			/// <summary>
			/// Per-NPC ranged-combat state, also registered with the animator so a dagger can be
			/// released on an animation event.
			/// </summary>
			public class RuntimeData : NpcBehavior.NpcBehaviorComponent.BaseRuntimeData, IAnimatorEventListener
			{
				public readonly Utilities.SimpleGameTimer m_chargingTimer = new Utilities.SimpleGameTimer();
				public readonly Utilities.SimpleGameTimer m_keepChargingTimer = new Utilities.SimpleGameTimer();
				
				public RuntimeData(NpcBehavior.NpcRuntimeData _npcRuntimeData)
				: base(_npcRuntimeData)
				{
				}
				
				/// <summary>
				/// Registers only when not yet registered, so calling it on every dagger throw does
				/// not add duplicate listeners.
				/// </summary>
				public void RegistAsEventListener()
				{
					AnimatorDataController animatorDataController = NpcRuntimeData.NpcCharacter.UnityComponentCache.AnimationController.DataController;
					
					if(false == animatorDataController.IsEventListenerRegistered(this))
					{ animatorDataController.RegisterEventListener(NpcRuntimeData.RangedCombat); }
				}
				
				/// <summary>
				/// Set as the projectile's HitAction, binding the static hit handler to this NPC as
				/// the shooter.
				/// </summary>
				public void OnRangedAttackHit(Projectile _projectile)
				{
					RangedCombatActions.OnRangedAttackHit(_projectile, NpcRuntimeData.NpcCharacter);
				}
				
				#region IAnimatorEventListener members
				
				/// <summary>
				/// Returns true only for ProjectileStart, which is the moment the animated dagger
				/// is spawned; every other event is left unhandled.
				/// </summary>
				public bool OnAnimatorEvent(AnimatorEvent _event)
				{
					if(_event.Type == AnimatorEventType.ProjectileStart)
					{ RangedCombatActions.PerformDaggerAttack(NpcRuntimeData); return true; }
					
					return false;
				}
				#endregion
			}
			
			
			//////////////////////////////////////////////////////////////////////////
			
			public RangedCombatActions(NpcBehavior.NpcTreeHolder _npcTreeHolder)
			: base(_npcTreeHolder)
			{
			}
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region Bt Charging commons
			
			public bool ConditionKeepChargingIsRunning() { return KeepChargingTimer.IsRunning; }
			/// <summary>
			/// Condition nodes read the shared timers directly, so a shot node gated by
			/// ChargingIsFinished only fires after StartCharging's duration has elapsed.
			/// </summary>
			public bool ConditionChargingIsFinished() { return ChargingTimer.IsFinished; }
			public bool ConditionChargingIsRunning() { return ChargingTimer.IsRunning; }
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region Action Unsheath ranged
			
			public BehaviorLibrary.BehaviorReturnCode ActionUnsheathRanged(BehaviorLibrary.BehaviorReturnCode _lastReturnCode)
			{
				// Keeps returning Running; the tree is expected to leave this node through another
				// branch or CancelUnsheathRanged.
				UnsheathRanged(GetCharacterDrawWeapon());
				
				return BehaviorLibrary.BehaviorReturnCode.Running;
			}
			
			public void CancelUnsheathRanged()
			{
				CancelAimAndSheathRanged();
			}
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region ActionAimWithRanged
			
			public BehaviorLibrary.BehaviorReturnCode ActionAimWithRanged(BehaviorLibrary.BehaviorReturnCode _lastReturnCode)
			{
				// Failure unless the weapon is drawn or is still being drawn.
				var retCode = BehaviorLibrary.BehaviorReturnCode.Failure;
				var drawRangedWeapon = GetCharacterDrawWeapon();
				
				// Requested on every tick; AiHelper receives the same draw state machine, so
				// repeated calls while drawing continue the same draw.
				UnsheathRanged(drawRangedWeapon);
				
				if(drawRangedWeapon.CurrentStateType == EStateType.CharacterDrawWeapon_Unsheathed)
				{
					// A detached character has no animator, so it counts as aiming; an attached
					// one fails if the aim task cannot be created.
					retCode = (false == NpcCharacter.IsAttached || NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAimWithRanged()) ?
					BehaviorLibrary.BehaviorReturnCode.Running : BehaviorLibrary.BehaviorReturnCode.Failure;
					
					if(retCode == BehaviorLibrary.BehaviorReturnCode.Running)
					{
						// Start if we have not started
						if(false == ChargingTimer.IsStarted)
						{ StartCharging(); }
						
						// Keep the weapon ready in case of long ranged combat
						if(NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.IsTargetInRange(EDetectionRange.Normal))
						{ RestartKeepChargingTimer(); }
					}
				}
				else if(drawRangedWeapon.ChosenWeaponState == EWeaponState.Unsheathed)
				{
					// Still drawing: the chosen state is already Unsheathed while the draw machine
					// has not reached it, so the node waits.
					retCode = BehaviorLibrary.BehaviorReturnCode.Running;
				}
				
				return retCode;
			}
			
			/// <summary>
			/// Force-plays the aim task when the node is reattached, unlike the ordinary create
			/// call made while ticking.
			/// </summary>
			public void AttachAimWithRanged()
			{
				NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAimWithRangedForcePlay();
			}
			
			public void CancelAimWithRanged()
			{
				CancelAimAndSheathRanged();
			}
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region ActionShootWithRanged
			
			public BehaviorLibrary.BehaviorReturnCode ActionShootWithRanged(BehaviorLibrary.BehaviorReturnCode _lastReturnCode)
			{
				// The target's combat preparation must succeed before any shot, for attached and
				// detached NPCs alike.
				bool success = NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetAsPlayer.PrepareCombat(false);
				
				if(success && NpcCharacter.IsAttached)
				{ success = NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAimAndShootWithRanged(true); }
				
				
				if(success)
				{
					// Called after the shot; if the charging timer has finished it restarts with
					// the regular charging duration, timing the next shot.
					StartCharging();
					// The arrow is spawned immediately, not on an animator event as the dagger is.
					PerformRangedAttack(ProjectileData.EProjectileType.BowArrow, LogicMain.GameDefinition.BowArrowSpeed, NpcRuntimeData);
				}
				
				return success ? BehaviorLibrary.BehaviorReturnCode.Success : BehaviorLibrary.BehaviorReturnCode.Failure;
			}
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region ActionThrowDagger
			
			public BehaviorLibrary.BehaviorReturnCode ActionThrowDagger(BehaviorLibrary.BehaviorReturnCode _lastReturnCode)
			{
				if(NpcCharacter.IsAttached)
				{
					AnimationTaskManager animationTaskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
					
					// The dagger itself is not spawned here; the animation later raises
					// ProjectileStart, which the listener registered next turns into
					// PerformDaggerAttack.
					if(animationTaskManager.CreateAnimationTaskDagger(NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetEntity.Id))
					{
						NpcRuntimeData.RangedCombat.RegistAsEventListener();
						
						StartCharging();
						
						return BehaviorLibrary.BehaviorReturnCode.Success;
					}
				}
				else
				{
					// Without an animator no event can arrive, so charging starts and the dagger
					// is spawned at once.
					StartCharging();
					
					PerformDaggerAttack(NpcRuntimeData);
					
					return BehaviorLibrary.BehaviorReturnCode.Success;
				}
				
				// Reached only when an attached NPC could not create the dagger task.
				return BehaviorLibrary.BehaviorReturnCode.Failure;
			}
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region ActionStrafe
			
			public BehaviorLibrary.BehaviorReturnCode ActionStrafe(BehaviorLibrary.BehaviorReturnCode _lastReturnCode)
			{
				Profiling.Start("ActionStrafe");
				
				bool success = false;
				var resultCode = BehaviorLibrary.BehaviorReturnCode.Failure;
				// Expects the current target to be a Character; the cast result is used without a
				// null check.
				var target = NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetEntity as Logic.Entities.Character;
				
				// Step 1: Check line of sight to enemy		
				var headPos = NpcCharacter.GetHeadPosition();
				var targetHeadPos = target.GetHeadPosition();
				var offset = targetHeadPos - headPos;
				
				// Checked once from the current head position and passed to both strafe methods,
				// which decide from it whether to back off or sidestep.
				var lineOfSight = CheckLineOfSight(headPos, offset);
				
				
				// Step 2: Try strafing
				
				if (NpcCharacter.IsAttached)
				{
					// StrafeX runs only when StrafeZ did not find its way blocked on the nav mesh;
					// with a clear line of sight StrafeX never moves sideways, so Z strafing alone
					// decides that case.
					bool blockedZ = false, blockedX = false;
					
					// Priority to StrafeZ
					success = StrafeZ(headPos, targetHeadPos, lineOfSight, target.Id, ref blockedZ);
					
					// Then try StrafeX if necessary
					if (!blockedZ)
						success |= StrafeX(headPos, targetHeadPos, lineOfSight, target.Id, ref blockedX);
				}
				
				// Step 3: Start strafing or fall back to something else if unsuccessful
				if(success)
				{
					// A successful strafe also keeps the weapon ready for the keep-charging
					// duration.
					RestartKeepChargingTimer();
					
					// While strafing, the aim task keeps rotating toward the target instead of
					// stopping on its own.
					SetAimRotationAutoStop(false);
					
					resultCode = BehaviorLibrary.BehaviorReturnCode.Success;
				}
				else
				{
					SetAimRotationAutoStop(true);
					
					// No strafe is possible, but a clear line of sight still counts as success so
					// the tree can go on to shoot.
					if(lineOfSight)
					{ resultCode = BehaviorLibrary.BehaviorReturnCode.Success; }
					
					if(NpcCharacter.IsAttached)
					{
						var idleType = NpcCharacter.CharacterDefinition.Definition.GetIdleType(ENpcIdleCategory.HighProfile);
						var taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;

						// Only a running strafe is cancelled before idling; other base-layer tasks
						// are left to the idle task creation.
						if (taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.Strafe)
						   taskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base);
						
						taskManager.CreateAnimationTaskIdle(idleType);
					}
				}
				
				// If successful: keep track of the npc in the player activity (to stay in combat longer)
				if (resultCode == BehaviorLibrary.BehaviorReturnCode.Success)
					AiHelper.RestartAlarmedActivity(NpcCharacter as EnemyCharacter);
				
				Profiling.Stop();
				
				return resultCode;
			}
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region Strafe
			
			public Utilities.SimpleGameTimer ChargingTimer { get { return NpcRuntimeData.RangedCombat.m_chargingTimer; } }
			public Utilities.SimpleGameTimer KeepChargingTimer { get { return NpcRuntimeData.RangedCombat.m_keepChargingTimer; } }
			
			/// <summary>
			/// Restarts the keep-charging window from the NPC's charging-reset stat, overwriting
			/// any time left.
			/// </summary>
			private void RestartKeepChargingTimer()
			{
				float duration = NpcCharacter.NpcStats.Get_float(EStatType.Character_Conflict_BaseRangedChargingResetDuration);
				
				KeepChargingTimer.Start(duration);
			}
			
			/// <summary>
			/// Searches outward for a sideways spot with a clear line of sight, alternating right
			/// then left at each step, so the nearest clear spot wins and right wins a tie.
			/// </summary>
			public bool StrafeX(Vector3 _headPos, Vector3 _targetHeadPos, bool _lineOfsight, EntityId _targetId, ref bool _blocked)
			{
				Profiling.Start("StrafeX");
				
				bool success = false;
				float directionX = 0f;
				
				// If target is not directly in sight, Strafe near it
				if(!_lineOfsight)
				{
					Vector3 lookDir1 = NpcCharacter.Rotation * Vector3.left;
					Vector3 lookDir2 = NpcCharacter.Rotation * Vector3.right;
					
					for (int i = 1; i <= StrafeXStepCount; ++i)
					{
						int strafeSign = 1;
						Vector3 SearchDir = lookDir2;
						
						// Estimate direction X+
						success = CalcStrafeDirectionX(_headPos, _targetHeadPos, i, StrafeXStepCount, strafeSign, StrafeXMetersPerStep, SearchDir, out directionX, ref _blocked);
						
						// Stops at the first clear, unblocked offset; directionX then holds that
						// step's signed factor, e.g. step 3 to the left gives -0.6875.
						if(success)
						{ break; };
						
						strafeSign = -1;
						SearchDir = lookDir1;
						
						// Estimate direction X-
						success = CalcStrafeDirectionX(_headPos, _targetHeadPos, i, StrafeXStepCount, strafeSign, StrafeXMetersPerStep, SearchDir, out directionX, ref _blocked);
						
						if(success)
						{ break; };
					}
				}
				
				
				// Create strafe task
				if(success)
				{
					AnimationTaskManager animationTaskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
					
					// The task creation result replaces success, so a refused task reports failure
					// to ActionStrafe.
					success = animationTaskManager.CreateAnimationTaskStrafeX(directionX, _targetId);
				}
				
				
				Profiling.Stop();
				
				return success;
			}
			
			
			/// <summary>
			/// Backs the NPC away from the target in proportion to distance inside the strafe ramp;
			/// _blocked reports a nav mesh block only when a move was attempted.
			/// </summary>
			public bool StrafeZ(Vector3 _headPos, Vector3 _targetHeadPos, bool _lineOfsigth, EntityId _targetId, ref bool _blocked)
			{
				Profiling.Start("StrafeZ");
				bool success = false;
				
				Vector3 offset = _targetHeadPos - _headPos;
				
				float dist = offset.magnitude;
				float distMax = NpcCharacter.NpcDefinition.Definition.DetectionDistances[(int)EDetectionRange.FarAway];
				
				// Beyond the FarAway detection distance no Z strafe is tried and _blocked is left
				// as the caller set it.
				if(dist < distMax)
				{
					float distCombat = NpcCharacter.NpcDefinition.Definition.DetectionDistances[(int)EDetectionRange.Normal];
					
					float distMin = distCombat * (_lineOfsigth ? StrafeFactorMin : StrafeFactorMinNoLoS);
					float distMax2 = distCombat * (_lineOfsigth ? StrafeFactorMax : StrafeFactorMaxNoLoS);
					
					// Check the direction to strafe (+/- Z)
					float directionZ = 0f; // No strafe
					
					// At or inside distMin directionZ stays zero and no task is made. Example with
					// Normal distance 10 m and sight: distMin 10, distMax2 12, dist 11 gives 0.5 +
					// 0.5 * 0.5 = 0.75; at 12 m or more InverseLerp clamps to 1.
					if(dist > distMin)
					{
						// Make NPC go away from player
						directionZ = StrafeBaseFactorZ + StrafeBaseFactorZRest * Mathf.InverseLerp(distMin, distMax2, dist);
					}
					
					
					// Create strafe task
					_blocked = false;
					
					if(directionZ > MathHelper.Epsilon)
					{
						// Check nearest walkable : not using the LineOfSight raycast, but NavMesh position to know if we can really strafe in this direction
						_blocked = CheckStrafeBlockedByNavMesh(offset);
						
						if(!_blocked)
						{
							var animationTaskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
							
							success = animationTaskManager.CreateAnimationTaskStrafeZ(directionZ, _targetId);
						}
					}
				}
				
				
				Profiling.Stop();
				return success;
			}
			
			/// <summary>
			/// Probes a point 0.5 m along the horizontal direction of the given delta and reports
			/// blocked when no walkable nav mesh lies within 1.5 m of it, or the nearest walkable
			/// point is more than 0.25 m away horizontally.
			/// </summary>
			private bool CheckStrafeBlockedByNavMesh(Vector3 _assumedStrafeDelta)
			{
				Profiling.Start("CheckStrafeBlockedByNavMesh");
				
				// Flattened first so the probe stays level; a purely vertical or zero delta
				// normalizes to zero and probes the NPC's own position.
				_assumedStrafeDelta.y = 0;
				_assumedStrafeDelta.Normalize();
				
				Vector3 source = NpcCharacter.Position;
				
				NavMeshHit hit;
				
				var target = source + _assumedStrafeDelta * StrafeZNavCheckDist;
				var blocked = false == NavMesh.SamplePosition(target, out hit, StrafeZNavCheckSampleDist, NavMeshLayers.WalkableLayerMaskPreset);
				
				if(false == blocked)
				{ blocked = VectorExtensions.DistanceXZSquared(target, hit.position) > StrafeZNavCheckXZDistSqr; }
				
				Profiling.Stop();
				
				return blocked;
			}
			
			/// <summary>
			/// Tests one candidate offset: a clear line of sight from there sets the signed factor
			/// and runs the nav mesh probe, and only a clear, unblocked, non-zero result counts.
			/// </summary>
			private bool CalcStrafeDirectionX(Vector3 _source, Vector3 _target, int _step, int _stepCount, int _strafeSign, float _mPerStep, Vector3 _baseDir, out float _directionX, ref bool _blocked)
			{
				Profiling.Start("CalcStrafeDirectionX");
				
				_directionX = 0f;
				
				// Example: step 4 at 0.5 m per step places the assumed head position 2 m along the
				// search direction.
				Vector3 assumedPos = _source + _baseDir * (float)_step * _mPerStep;
				
				Vector3 offset = _target - assumedPos;
				
				var success = CheckLineOfSight(assumedPos, offset);
				
				if(success)
				{
					// Float arithmetic throughout, e.g. step 4 of 8 gives 0.5 + 0.5 * 4 / 8 =
					// 0.75.
					var a = StrafeBaseFactorX + StrafeBaseFactorXRest * _step / _stepCount;
					
					_directionX = _strafeSign * a;
					
					// Only written when sight is clear, so a failed sight check leaves the
					// previous _blocked value in place.
					_blocked = CheckStrafeBlockedByNavMesh(assumedPos - _source);
				}
				
				
				Profiling.Stop();
				return success && false == _blocked && Mathf.Abs(_directionX) > MathHelper.Epsilon;
			}
			
			/// <summary>
			/// True when no collider lies between the eye point and the target. Beyond PlayerRadius
			/// the ray stops 1.25 m short so the target's own body is not counted, e.g. 10 m
			/// becomes 8.75 m; within that radius only static colliders are tested over the full
			/// length.
			/// </summary>
			private static bool CheckLineOfSight(Vector3 _headPos, Vector3 _offset)
			{
				var dist = _offset.magnitude;
				var layerMask = s_losRycastLayerMaskNear;
				
				if(dist > PlayerRadius)
				{
					dist -= PlayerRadius;
					layerMask = s_losRycastLayerMask;
				}
				
				var lineOfSight = !Physics.Raycast(_headPos, _offset, dist, layerMask);
				
				return lineOfSight;
			}
			
			/// <summary>
			/// Only affects an upper-body task that is an AnimationTaskAimWithCrossbow; any other
			/// task type is left untouched.
			/// </summary>
			private void SetAimRotationAutoStop(bool _autoStop)
			{
				if(NpcCharacter.IsAttached)
				{
					var taskAimWithRanged = NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.UpperBody) as Tasks.AnimationTaskAimWithCrossbow;
					
					if(null != taskAimWithRanged)
					{ taskAimWithRanged.SetRotationAutoStop(_autoStop); }
				}
			}
			
			#endregion
			
			
			//////////////////////////////////////////////////////////////////////////
			
			#region Start/Cancel actions
			
			private void UnsheathRanged(CharacterDrawWeaponBase _drawRangedWeapon)
			{
				AiHelper.UnsheathWeapon(NpcCharacter, _drawRangedWeapon, EWeaponCategory.Ranged, true);
			}
			
			private CharacterDrawWeaponBase GetCharacterDrawWeapon()
			{
				// Expects the character's state machines to implement the ranged-weapon carrier
				// interface; the cast result is not checked.
				var drawRangedWeaponCarrier = NpcCharacter.CharacterStateMachines as ICharacterDrawRangedWeaponCarrier;
				var drawRangedWeapon = drawRangedWeaponCarrier.CharacterDrawRangedWeapon;
				
				return drawRangedWeapon;
			}
			
			/// <summary>
			/// Chooses the timer length by phase: a finished timer restarts with the charging
			/// duration, an unstarted one gets the first-shot duration, and a running timer is left
			/// untouched.
			/// </summary>
			private void StartCharging()
			{
				if(ChargingTimer.IsFinished)
				{
					float duration = NpcRuntimeData.NpcCharacter.NpcStats.Get_float(EStatType.Character_Conflict_BaseRangedChargingDuration);
					
					ChargingTimer.Start(duration);
				}
				else if(false == ChargingTimer.IsStarted)
				{
					float duration = NpcRuntimeData.NpcCharacter.NpcStats.Get_float(EStatType.Character_Conflict_BaseRangedFirstShotDuration);
					
					ChargingTimer.Start(duration);
				}
			}
			
			/// <summary>
			/// Stops aiming, resets the charging timer and asks for the ranged weapon to be
			/// sheathed; the detached path skips only the animation part.
			/// </summary>
			private void CancelAimAndSheathRanged()
			{
				if(NpcCharacter.IsAttached)
				{
					var taskAimWithRanged = NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskAimWithRanged();
					
					if(null != taskAimWithRanged)
					{ taskAimWithRanged.StopAiming(); }
				}
				
				ChargingTimer.Reset();
				
				CharacterHelper.ChooseWeaponState(NpcCharacter, EWeaponCategory.Ranged, EWeaponState.Sheathed);
			}
			
			/// <summary>
			/// Runs when an undodged projectile reaches the player; the target is taken from the
			/// projectile's stats and is expected to be a PlayerCharacter.
			/// </summary>
			private static void OnRangedAttackHit(Projectile _projectile, Logic.Entities.NpcCharacter _shooter)
			{
				var targetId = _projectile.ProjectileStats.Get_EntityId(EStatType.Projectile_TargetId);
				var targetAsPlayer = targetId.TryGetEntity<PlayerCharacter>();
				
				CombatHelper.ApplyRangedWeaponDamage(_shooter, targetAsPlayer);
				
				// Read right after damage and kept, so an immortal player who is revived next is
				// still treated as killed for the parkour and hit reactions below.
				bool hasZeroHealth = targetAsPlayer.GetHasZeroHealth();
				
				// An immortal player is put back into the Alive state instead of staying dead.
				if(hasZeroHealth && targetAsPlayer.GetIsImmortal())
				{
					targetAsPlayer.PlayerCharacterStateMachines.CharacterVitality.ChangeState(EStateType.Character_Alive);
				}
				
				if(targetAsPlayer.GetIsInParcour())
				{
					targetAsPlayer.Effects.OnEffectTrigger(HitEffectName);
					
					// Each hit while in parkour raises the stored climbing hit count by one before
					// deciding whether to drop the player.
					int climbingHitCount = targetAsPlayer.PlayerStats.Get_int(EStatType.Player_ClimbingHitCount) + 1;
					targetAsPlayer.PlayerStats.Set_int(EStatType.Player_ClimbingHitCount, climbingHitCount);
					
					// Death cancels parkour as Die; otherwise ShouldFallDown may cancel it as Hit.
					if(hasZeroHealth || ShouldFallDown(climbingHitCount, targetAsPlayer))
					{
						var cancelType =  hasZeroHealth ? ParcourCancelEvent.ECancelType.Die : ParcourCancelEvent.ECancelType.Hit;
						Messenger.Instance.Broadcast(new ParcourCancelEvent(targetAsPlayer.Id, cancelType), SendMode.NoListenerRequired);
					}

					if (hasZeroHealth)
					{
						// Play additive animation when dying while parcouring (dead while falling)
						targetAsPlayer.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskKnockdowned(null, targetAsPlayer, false, false);
					}
				}
				else if(hasZeroHealth || (false == targetAsPlayer.GetIsNavigating() && false == targetAsPlayer.GetIsInCombat()))
				{
					// Play the get hit animation if killed, or if neither navigating nor in combat
					AnimationTaskManager animationTaskManager = targetAsPlayer.UnityComponentCache.AnimationController.TaskManager;
					// A GetHit already playing is not restarted; the state change below happens
					// only when a new GetHit task was created.
					if (animationTaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.GetHit && animationTaskManager.CreateAnimationTaskGetHit(_shooter, AttackMeleeType.Dagger))
					{
						// Should a player be transitioned to a GetHit state
						PlayerMain playerMain = targetAsPlayer.AssassinCharacterStateMachines.PlayerMain;
						EStateType playerMainCurrentState = playerMain.CurrentStateType;
						
						// Skipped while the player is waiting for another animation or a state
						// change is already scheduled, so a pending transition is not overwritten.
						if (EStateType.Generic_WaitingForAnim != playerMainCurrentState && EStateType.Invalid == playerMain.ScheduledStateType)
						   DelayState.EnterCallbackDelayState(playerMain, EStateType.Generic_WaitingForAnimCancelable, playerMainCurrentState, playerMainCurrentState, AnimationTaskType.GetHit, AnimationTaskManager.ELayer.Base);
					}
				}
				
				// Play hit sound
				HumanoidDef.EArmorType armorType = HumanoidDef.EArmorType.LightLeather;
				// Armor defaults to light leather and is replaced by the target's humanoid
				// definition when every lookup in the chain succeeds.
				var entityWrapper = targetAsPlayer.GameObject.GetComponent<EntityWrapperComponent>();
				if (entityWrapper != null && entityWrapper.Entity != null)
				{
					var carrier = entityWrapper.GetEntity<Character>() as ICharacterDefinitionCarrier;
					if (carrier != null)
					{
						HumanoidDef humanoidDef = Main.SafeGameDb.GetItem<HumanoidDef>(carrier.CharacterDefinition.Definition.HumanoidGameID);
						if (humanoidDef != null)
						   armorType = humanoidDef.ArmorType;
					}
				}
				// The weapon sound is looked up by the Arrow type and the armor type, then played
				// on the target's AudioSource; the player grunt follows only when that handle
				// exists.
				IAudioHandle audioHandle = CombatController.Instance.AudioController.GetHandle(EAudioWeaponType.Arrow, armorType);
				if (audioHandle != null)
				{
					audioHandle.Load();
					((IAudioPlayHandle)audioHandle).Play(false, targetAsPlayer.GameObject.GetComponent<AudioSource>(), 0f);
					
					IAudioHandle audioHandleGrunt = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_vo_player_takehit, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
					audioHandleGrunt.Load();
					((IAudioPlayHandle)audioHandleGrunt).Play(false, null, 0.1f); // Not 3D, small delay to get deconflicted
				}
			}
			
			private static void PerformDaggerAttack(NpcBehavior.NpcRuntimeData _npcRuntimeData)
			{
				PerformRangedAttack(ProjectileData.EProjectileType.Dagger, LogicMain.GameDefinition.DefaultDaggerSpeed, _npcRuntimeData);
			}
			
			/// <summary>
			/// Stops the NPC's movement, then spawns the projectile at the player; a projectile
			/// chosen to be dodged gets no hit action, so it never reaches OnRangedAttackHit.
			/// </summary>
			private static void PerformRangedAttack(ProjectileData.EProjectileType _type, float _speed, NpcBehavior.NpcRuntimeData _npcRuntimeData)
			{
				NpcCharacter npcCharacter = _npcRuntimeData.NpcCharacter;
				
				npcCharacter.CancelMovement(false, true);
				
				var shouldDodge = CombatHelper.DecideToDodge(npcCharacter, LogicMain.PlayerEntity, 1f);
				var projectile = ProjectileHelper.SpawnProjectile(_type, npcCharacter, LogicMain.PlayerEntity.Id, _speed, shouldDodge);
				
				if(false == shouldDodge)
				{ projectile.ProjectileStateMachines.ProjectileFlight.HitAction = _npcRuntimeData.RangedCombat.OnRangedAttackHit; }
			}
			
			/// <summary>
			/// Only while a climb task runs on the base layer: hanging at an edge drops the player
			/// on any hit, otherwise the second hit onward does, e.g. count 1 keeps climbing and
			/// count 2 falls.
			/// </summary>
			private static bool ShouldFallDown(int _climbingHitCount, PlayerCharacter _targetAsPlayer)
			{
				// If we have not landed yet
				var climbingAnimTask = _targetAsPlayer.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) as AnimationTaskClimb;
				
				if(null != climbingAnimTask)
				{
					// If we are currently hanging at the tip of a ledge
					if(climbingAnimTask.HangingAtEdge)
					{ return true; }
					
					// If more than one hit
					if(1 < _climbingHitCount)
					{ return true; }
				}
				
				// Not climbing, such as other parkour movement, never forces a fall here.
				return false;
			}
			
			#endregion
			
		}
	}
