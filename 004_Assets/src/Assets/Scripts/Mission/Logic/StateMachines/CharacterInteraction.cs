/*
 * Drives an interaction NPC through its offer, delivery and departure phases. A static init
 * registers the states, the allowed transitions and the controlling links; each instance then
 * reacts through enter, exit and update callbacks. Merchants start Enabled and other interaction
 * types start Disabled. Opening an offer makes the NPC's InteractionCharacterMain machine Busy and
 * puts the player into NpcInteraction. Accepting or rejecting plays animations and parks the
 * machine in Generic_WaitingForAnim; leaving that state resets InteractionCharacterMain to Idle. A
 * Disabled merchant sidetracks its patrol to a computed position and despawns once it is within
 * one unit of its route's last point.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines
{
	using Assets.Scripts.Animation;
	using Assets.Scripts.Animation.Tasks;
	using static Assets.Scripts.Mission.Definitions.CharacterData;
	using static Assets.Scripts.Mission.Definitions.NpcData;
	using Assets.Scripts.Mission.Logic.Components;
	using static Assets.Scripts.Mission.Logic.Components.Patrol;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.Stats;
	using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
	using SharedBaseLib.System;
	using NpcDefinition = Assets.Scripts.Mission.Definitions.NpcData.NpcDefinition;
	using UnityEngine;


	/// <summary>
	/// TThis is this class itself, so the inherited static AddState, AddTransition and
	/// AddControlling calls and the handler signatures are typed to this machine.
	/// </summary>
	public class CharacterInteraction : StateMachineAnimListeningBase<InteractionCharacter, CharacterInteraction>
	{
		public CharacterInteraction ( InteractionCharacter _entity ) : base ( _entity )
		{
		}


		public override EStateMachineType Type
		{
			get
			{
				return EStateMachineType.CharacterInteraction;
			}
		}


		/// <summary>
		/// Base states are registered first, so the calls below can add to or link against them.
		/// Only the transition pairs listed here are allowed; for example, Despawned can be reached
		/// only from Disabled.
		/// </summary>
		public static void InitCharacterInteraction ()
		{
			InitStateMachineAnimListeningBase ();

			AddState ( EStateType.CharacterInteraction_Despawned, null, null, null );
			AddState ( EStateType.CharacterInteraction_Enabled, null, null, null );
			AddState ( EStateType.CharacterInteraction_Disabled, OnEnterDisabled, null, OnUpdateDisabled );
			AddState ( EStateType.CharacterInteraction_MissionDeliver, OnEnterDeliver, null, null );
			AddState ( EStateType.CharacterInteraction_OfferOpen, OnEnterOfferOpen, null, null );
			AddState ( EStateType.CharacterInteraction_OfferAccepted, OnEnterOfferAccepted, null, null );
			AddState ( EStateType.CharacterInteraction_OfferRejected, OnEnterOfferRejected, null, null );
			// This state is registered with the CallbackDelayState type because
			// DelayState.EnterCallbackDelayState uses it to wait for an animation task before
			// moving to a chosen next state.
			AddState < CallbackDelayState <InteractionCharacter>> ( EStateType.Generic_WaitingForAnim, null, OnExitWaitingForAnim, null );

			AddTransition ( EStateType.CharacterInteraction_Enabled, EStateType.CharacterInteraction_Disabled );
			AddTransition ( EStateType.CharacterInteraction_Disabled, EStateType.CharacterInteraction_Enabled );
			AddTransition ( EStateType.CharacterInteraction_Enabled, EStateType.CharacterInteraction_OfferOpen );
			AddTransition ( EStateType.CharacterInteraction_OfferOpen, EStateType.CharacterInteraction_OfferAccepted );
			AddTransition ( EStateType.CharacterInteraction_OfferOpen, EStateType.CharacterInteraction_OfferRejected );
			AddTransition ( EStateType.CharacterInteraction_OfferAccepted, EStateType.CharacterInteraction_Enabled );
			AddTransition ( EStateType.CharacterInteraction_OfferRejected, EStateType.CharacterInteraction_Enabled );
			AddTransition ( EStateType.CharacterInteraction_Enabled, EStateType.CharacterInteraction_MissionDeliver );
			AddTransition ( EStateType.CharacterInteraction_MissionDeliver, EStateType.CharacterInteraction_Enabled );
			AddTransition ( EStateType.CharacterInteraction_MissionDeliver, EStateType.CharacterInteraction_Disabled );
			AddTransition ( EStateType.CharacterInteraction_OfferAccepted, EStateType.Generic_WaitingForAnim );
			AddTransition ( EStateType.CharacterInteraction_OfferRejected, EStateType.Generic_WaitingForAnim );
			AddTransition ( EStateType.Generic_WaitingForAnim, EStateType.CharacterInteraction_Enabled );
			AddTransition ( EStateType.Generic_WaitingForAnim, EStateType.CharacterInteraction_Disabled );
			AddTransition ( EStateType.CharacterInteraction_Disabled, EStateType.CharacterInteraction_Despawned );
			
			// Links OfferOpen and MissionDeliver to the Approaching state of the
			// AssassinApproachingTarget machine.
			AddControlling ( EStateType.CharacterInteraction_OfferOpen, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching );
			AddControlling ( EStateType.CharacterInteraction_MissionDeliver, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching );
		}


		//--------------------------------------------------------------
		//
		//Init Functions
		//
		//--------------------------------------------------------------


		private static void OnUpdateDisabled ( IStateMachine <InteractionCharacter> _stateMachine, IPayload _payload, IState<InteractionCharacter> _currentState )
		{
			// Only merchants leave the mission this way. The target is the last point of
			// CurrentRoute, so the route must hold at least one point while a merchant is
			// Disabled.
			if ( _stateMachine.Entity.NpcDefinition.Definition.InteractionType == NpcDefinition.ENpcInteractionType.Merchant )
			{
				Vector3 distance = _stateMachine.Entity.Patrol.PatrolComponent.CurrentRoute[_stateMachine.Entity.Patrol.PatrolComponent.CurrentRoute.Count - 1].Position - _stateMachine.Entity.Position;
				// Comparing sqrMagnitude with 1.0 checks distance < 1 without a square root. For
				// example, an offset of (0.6, 0, 0.7) gives 0.85, so the NPC despawns.
				if ( distance.sqrMagnitude < 1.0f )
				{
					// Despawn is an instance method, so the interface is cast back to this class.
					// The Despawned change is allowed here because the machine is in Disabled.
					CharacterInteraction stateMachine = (CharacterInteraction) _stateMachine;
					stateMachine.Despawn ();
					_stateMachine.ScheduleStateChange ( EStateType.CharacterInteraction_Despawned );
				}
			}
		}

		public override EStateType InitialState
		{
			get
			{
				// Any interaction type other than Merchant also starts Disabled.
				switch ( Entity.NpcDefinition.Definition.InteractionType )
				{
					case NpcDefinition.ENpcInteractionType.Mission:
						return EStateType.CharacterInteraction_Disabled;

					case NpcDefinition.ENpcInteractionType.Merchant:
						return EStateType.CharacterInteraction_Enabled;

					default:
						return EStateType.CharacterInteraction_Disabled;
				}
			}
		}


		/// <summary>
		/// TryStartToLeave only animates and sidetracks while Entity.IsAttached is true. A merchant
		/// that entered Disabled while detached therefore gets another chance here once it
		/// attaches.
		/// </summary>
		public override void Attach ()
		{
			base.Attach ();
			TryStartToLeave ();
		}


		/// <summary>
		/// A Disabled merchant is walking away, so it reports Neutral, matching the idle task that
		/// TryStartToLeave creates. Every other case uses the character definition's
		/// TransitionIdleType.
		/// </summary>
		public IdleType IdleTypeOnTransition
		{
			get 
			{
				if ( Entity.NpcDefinition.Definition.InteractionType == NpcDefinition.ENpcInteractionType.Merchant && CurrentStateType == EStateType.CharacterInteraction_Disabled )
				{
					return IdleType.Neutral;
				}
				else
				{
					return Entity.CharacterDefinition.Definition.TransitionIdleType;
				}
			}
		}

		
		//--------------------------------------------------------------
		//
		//Functions
		//
		//--------------------------------------------------------------


		private static void OnEnterDisabled ( IStateMachine <InteractionCharacter> _stateMachine, IPayload _payload, IState <InteractionCharacter> _prevState, IState <InteractionCharacter> _currentState )
		{
			CharacterInteraction stateMachine = (CharacterInteraction) _stateMachine;
			stateMachine.TryStartToLeave ();
		}


		/// <summary>
		/// Does nothing unless the machine is in Disabled and the NPC is a merchant. When
		/// SpawnHelper returns no path, the NPC despawns at once. Otherwise a neutral idle task is
		/// queued and the patrol sidetracks toward spawnPos, but only while attached. If the NPC is
		/// detached and a path exists, nothing happens until Attach calls this again.
		/// </summary>
		private void TryStartToLeave ()
		{
			if ( CurrentStateType == EStateType.CharacterInteraction_Disabled && Entity.NpcDefinition.Definition.InteractionType == NpcDefinition.ENpcInteractionType.Merchant )
			{
				 NavMeshPath path;
				Vector3 spawnPos = SpawnHelper.ComputeSpawnPos ( Entity.Position, Quaternion.LookRotation(Entity.Position), 30f, 0f, NavMeshLayers.WalkableLayerMaskPreset, false, out path );
				if ( path == null )
				{
					Despawn ();					
				}
				else if ( Entity.IsAttached )
				{
					Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle ( IdleType.Neutral, false, true );
					Entity.Patrol.PatrolComponent.StartSidetrack ( spawnPos, false, false );
				}
			}
		}

		
		private void Despawn ()
		{
			CharacterHelper.Despawn ( Entity );
		}


		/// <summary>
		/// Runs on every exit from WaitingForAnim, whether the next state is Enabled or Disabled.
		/// The check avoids scheduling Idle when the main machine is already Idle.
		/// </summary>
		private static void OnExitWaitingForAnim ( IStateMachine<InteractionCharacter> stateMachine, IPayload payload, IState<InteractionCharacter> currentState, IState<InteractionCharacter> nextState )
		{
			if ( stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.CurrentStateType != EStateType.CharacterInteractionMain_Idle )
			{
				stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.ScheduleStateChange ( EStateType.CharacterInteractionMain_Idle );
			}
		}
		

		/// <summary>
		/// Reference to the turn object is not kept after it is created. The player's state change
		/// is scheduled before its NpcInteraction payload is fetched and stamped with this NPC's
		/// Id, so that state knows which entity it is dealing with.
		/// </summary>
		private static void OnEnterOfferOpen ( IStateMachine <InteractionCharacter> stateMachine, IPayload payload, IState <InteractionCharacter> prevState, IState <InteractionCharacter> currentState )
		{
			AutoAnimationRotationToTarget autoTurn = new AutoAnimationRotationToTarget ( stateMachine.Entity, PlayerHelper.Entity );
			autoTurn.FireAndForget = true;

			stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.ScheduleStateChange ( EStateType.CharacterInteractionMain_Busy );

			PlayerHelper.PlayerMain.ScheduleStateChange ( EStateType.PlayerMain_NpcInteraction );
			PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload interactiongWithEntityPayload = PlayerHelper.PlayerMain.GetPayload < PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload > ( EStateType.PlayerMain_NpcInteraction );
			interactiongWithEntityPayload.EntityId = stateMachine.Entity.Id;
		}


		/// <summary>
		/// Interaction_Triggered is set on both the interaction stats and the patrol's entity
		/// stats. The machine then moves to Disabled, which makes a merchant leave; for other
		/// interaction types TryStartToLeave does nothing.
		/// </summary>
		private static void OnEnterDeliver ( IStateMachine <InteractionCharacter> _stateMachine, IPayload _payload, IState <InteractionCharacter> _prevState, IState <InteractionCharacter> _currentState )
		{
			_stateMachine.Entity.InteractionCharacterStats.Set_bool ( EStatType.Interaction_Triggered, true );
			_stateMachine.ScheduleStateChange ( EStateType.CharacterInteraction_Disabled );
			_stateMachine.Entity.Patrol.EntityStats.Set_bool ( EStatType.Interaction_Triggered, true );

			if ( _stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.CurrentStateType != EStateType.CharacterInteractionMain_Idle )
			{
				_stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.ScheduleStateChange ( EStateType.CharacterInteractionMain_Idle );
			}
		}
		

		/// <summary>
		/// The NPC plays the reject animation and waits in WaitingForAnim; both outcome states are
		/// Enabled, so the offer can be made again. The player is sent straight back to
		/// CombatCharacterMain_Roaming without waiting.
		/// </summary>
		private static void OnEnterOfferRejected ( IStateMachine <InteractionCharacter> stateMachine, IPayload payload, IState <InteractionCharacter> prevState, IState <InteractionCharacter> currentState )
		{
			stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskDoctor ( AnimationTaskDoctor.EType.Reject, PlayerHelper.Entity.Id );
			DelayState.EnterCallbackDelayState ( stateMachine, EStateType.Generic_WaitingForAnim, EStateType.CharacterInteraction_Enabled, EStateType.CharacterInteraction_Enabled, AnimationTaskType.Doctor, AnimationTaskManager.ELayer.Base, false );

			PlayerHelper.PlayerMain.ScheduleStateChange ( EStateType.CombatCharacterMain_Roaming );
		}


		/// <summary>
		/// The result of ApplyMerchantEffect picks the branch. On success, both sides play
		/// animations: the player waits and then returns to Roaming, and the NPC waits and then
		/// goes to Disabled, which for a merchant starts its departure.
		/// </summary>
		private static void OnEnterOfferAccepted ( IStateMachine <InteractionCharacter> stateMachine, IPayload payload, IState <InteractionCharacter> prevState, IState <InteractionCharacter> currentState )
		{
			bool healSuccess = PlayerHelper.AssassinInteraction.ApplyMerchantEffect ( stateMachine.Entity.Id );

			if ( healSuccess == true )
			{
				LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskHealAtDoctor ( stateMachine.Entity.Id );
				DelayState.EnterCallbackDelayState ( PlayerHelper.PlayerMain, EStateType.Generic_WaitingForAnim, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.PlayerHealAtDoctor, AnimationTaskManager.ELayer.Base, false );

				stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskDoctor ( AnimationTaskDoctor.EType.Accept, PlayerHelper.Entity.Id );
				DelayState.EnterCallbackDelayState ( stateMachine, EStateType.Generic_WaitingForAnim, EStateType.CharacterInteraction_Disabled, EStateType.CharacterInteraction_Disabled, AnimationTaskType.Doctor, AnimationTaskManager.ELayer.Base, false );
			}
			else
			{
				// On failure no animation plays and WaitingForAnim is never entered, so its exit
				// handler does not run; Idle is scheduled on the main machine here instead.
				PlayerHelper.PlayerMain.ScheduleStateChange ( EStateType.CombatCharacterMain_Roaming );
				stateMachine.ScheduleStateChange ( EStateType.CharacterInteraction_Enabled );
				stateMachine.Entity.InteractionCharacterStateMachines.InteractionCharacterMain.ScheduleStateChange ( EStateType.CharacterInteractionMain_Idle );
			}			
		}
	}
}
