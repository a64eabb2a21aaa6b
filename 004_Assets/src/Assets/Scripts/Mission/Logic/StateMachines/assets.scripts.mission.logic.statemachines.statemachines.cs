using System;
using System.ComponentModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	/// <summary>
	/// The Action&lt;bool&gt; callback takes a bool argument, and its meaning is not defined in
	/// this file.
	/// </summary>
	public interface ICallbackPayload : IDelayPayload, IPayload
	{
		Action<bool> Callback { get; }
	}


	public interface ICharacterAwarenessCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		CharacterAwareness CharacterAwareness { get; }
	}

	public interface ICharacterConditionCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		CharacterCondition CharacterCondition { get; }
	}

	public interface ICharacterConditionCarrierEntity
	 : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier,
	 ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider,
	 IPositionEntity, IGameObjectEntity, IGameEntity
	{
		ICharacterConditionCarrier CharacterConditionCarrier { get; }
	}

	public interface ICharacterDrawMeleeWeaponCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent,
	 ITurnUpdateableComponent, ICharacterDrawWeaponCarrier
	{
		CharacterDrawWeaponMelee CharacterDrawMeleeWeapon { get; }
	}

	public interface ICharacterDrawRangedWeaponCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent,
	 ITurnUpdateableComponent, ICharacterDrawWeaponCarrier
	{
		CharacterDrawWeaponRanged CharacterDrawRangedWeapon { get; }
	}

	public interface ICharacterDrawWeaponCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		/// <summary>
		/// An array of draw-weapon machines. The melee and ranged carriers each expose one of them
		/// by name as well.
		/// </summary>
		CharacterDrawWeaponBase[] CharacterDrawWeapon { get; }
	}

	public interface ICharacterInteractionCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		CharacterInteraction CharacterInteraction { get; }
	}

	public interface ICharacterVitalityCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; }
	}

	public interface ICharacterVitalityCarrierEntity
	 : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IHeadIconCarrier, IStateMachinesCarrier, IEntity
	{
		/// <summary>
		/// Raised through InvokeCharacterDied and not directly by outside code.
		/// </summary>
		event CharacterDiedEventHandler CharacterDied;
		ICharacterVitalityCarrier CharacterVitalityCarrier { get; }
		void InvokeCharacterDied();
	}

	public interface IDelayPayload : IPayload
	{
		/// <summary>
		/// The state to enter when the delay finishes normally.
		/// </summary>
		EStateType NextState { get; set; }
		/// <summary>
		/// The state to enter when the delay is cancelled instead.
		/// </summary>
		EStateType CancelationState { get; set; }
		bool ImmediateStateChange { get; set; }
		Action FinishedAction { get; set; }
		/// <summary>
		/// Receives the owning machine and whether the delay ended by cancellation.
		/// </summary>
		TriggerAction TriggerAction { get; set; }
		bool IsActive { get; }
		/// <summary>
		/// Together with IsActive, tells apart a delay that finished and one that was cancelled.
		/// </summary>
		bool HasBeenCanceled { get; }

		/// <summary>
		/// Reset the delay state. Must not reset any conditions that are preventing an action to be executed
		/// </summary>
		void ResetDelayState();

		/// <summary>
		/// Cancel an delay state that is in progress. This may interrupt any animations to make way for quick
		/// reactions to certain events/interrupts.
		/// </summary>
		void Cancel();
	}

	public interface IEnemyMainCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		EnemyMain EnemyMain { get; }
	}

	public interface IGameMainCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		GameMain GameMain { get; }
	}

	public interface IHirelingMainCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		HirelingMain HirelingMain { get; }
	}

	public interface IInteractionCharacterMainCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		InteractionCharacterMain InteractionCharacterMain { get; }
	}

	public interface IObjectInteractionCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		ObjectInteraction ObjectInteraction { get; }
	}

	public interface IPatrolSeduceCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		PatrolSeduce PatrolSeduce { get; }
	}

	/// <summary>
	/// Reset is expected to return the payload to a reusable state so that it can be used again on
	/// the next entry into its state.
	/// </summary>
	public interface IPayload
	{
		void Reset();
	}

	public interface IPlayerAlertlevelCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		PlayerAlertLevel PlayerAlertLevel { get; }
	}

	public interface IPlayerApproachingTargetCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		AssassinApproachingTarget AssassinApproachingTarget { get; }
	}

	public interface IPlayerMainCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		PlayerMain PlayerMain { get; }
		PlayerStalkingZone PlayerStalkingZone { get; }
	}

	public interface IPlayerMainCarrierEntity : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		IPlayerMainCarrier PlayerMainCarrier { get; }
	}

	public interface IPlayerProfileCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		PlayerProfile PlayerProfile { get; }
	}

	public interface IPlayerProfileCarrierEntity
	 : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier,
	 ISpacialEntityCarrier, IStateMachinesCarrier, IUnityComponentCacheCarrier, IEntity,
	 IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		IPlayerProfileCarrier PlayerProfileCarrier { get; }
	}

	public interface IPlayerVisionCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		PlayerVision PlayerVision { get; }
	}

	public interface IPredicatePayload : IDelayPayload, IPayload
	{
		/// <summary>
		/// Predicate is re-evaluated to decide when the delay may finish.
		/// </summary>
		Func<bool> Predicate { get; set; }
	}

	public interface IProjectileFlightCarrier
	 : IStateMachines, IUpdateable, ITurnUpdateable, IComponent, IUpdateableComponent, ITurnUpdateableComponent
	{
		ProjectileFlight ProjectileFlight { get; }
	}

	public interface IState
	{
		EStateType StateType { get; }
	}


	/// <summary>
	/// Each machine instance has exactly one EStateMachineType.
	/// </summary>
	public interface IStateMachine : IUpdateable, ITurnUpdateable
	{
		EStateMachineType Type { get; }

		/// <summary>
		/// Event that is called when the state changes.
		/// </summary>
		event StateChangedHandler StateChanged;

		/// <summary>
		///  Gets the current state type
		/// </summary>
		EStateType CurrentStateType { get; }

		/// <summary>
		/// Gets the scheduled state type
		/// </summary>
		EStateType ScheduledStateType { get; }

		/// <summary>
		/// Gets the initial state type
		/// </summary>
		EStateType InitialState { get; }

		/// <summary>
		/// Gets reference to the entity
		/// </summary>
		IEntity EntityBase { get; }

		/// <summary>
		/// Gets the current state payload (inputs & outputs)
		/// </summary>
		IPayload CurrentStatePayload { get; }

		/// <summary>
		/// Checks for existence of a specific state
		/// </summary>
		/// <param name="_type">the type/name of the state</param>
		/// <returns>true if current StateMachineBehaviour contains a state with "_state" type/name</returns>
		bool HasState(EStateType _type);

		/// <summary>
		/// Checks for existence of a transition
		/// </summary>
		/// <param name="_from">The from state</param>
		/// <param name="_to">The to state</param>
		/// <returns>True if transition exists</returns>
		bool HasTransition(EStateType _from, EStateType _to);

		/// <summary>
		/// Checks for existence of a regular transition
		/// </summary>
		/// <param name="_from">The from state</param>
		/// <param name="_to">The to state</param>
		/// <returns>True if transition exists</returns>
		bool HasRegularTransition(EStateType _from, EStateType _to);

		/// <summary>
		/// True if the given state is either the current one or the one waiting to be applied. This
		/// avoids scheduling the same change twice.
		/// </summary>
		bool IsCurrentOrScheduled(EStateType _stateType);

		void ClearScheduledStateChange();

		/// <summary>
		/// Returns false when the change is not allowed. The "Forced" variant skips that check.
		/// </summary>
		bool ScheduleStateChange(EStateType _stateType);

		bool ScheduleStateChangeForced(EStateType _stateType);

		/// <summary>
		/// Perform a state change if allowed and reset side effects.
		/// If there is an active "delaystate" this will result in state change being scheduled for the next possible change-time.
		/// </summary>
		/// <param name="_stateType"></param>
		/// <returns></returns>
		bool ChangeState(EStateType _stateType);

		/// <summary>
		/// Force a state change in any case and reset side effects. If there is an active delay payload (see definition of delayed states above):
		/// 1. The passed _stateType will overwrite the delay payload's original, e.g.for canceling an action
		///    with a different state than it was expecting.
		/// 2. Scheduled state changes will be cleared by calling ChangeStateForced().
		/// </summary>
		/// <param name="_stateType"></param>
		/// <returns>True when state change was done</returns>
		bool ChangeStateForced(EStateType _stateType);

		/// <summary>
		/// The class constraint on these two methods lets TryGetPayload return null for a missing
		/// or mismatched payload. GetPayload is the variant that expects the payload to be present.
		/// </summary>
		TPayload GetPayload<TPayload>(EStateType _type) where TPayload : class, IPayload;
		TPayload TryGetPayload<TPayload>(EStateType _type) where TPayload : class, IPayload;

		/// <summary>
		/// Call when entity is spawned
		/// </summary>
		void Attach();

		/// <summary>
		/// Call when entity is despawned
		/// </summary>
		void Detach();

		/// <summary>
		/// Call when added to state machine pool
		/// </summary>
		void OnRegistered();

		/// <summary>
		/// Call when removed from state machine pool
		/// </summary>
		void OnUnregistered();

	}

	public interface IStateMachineAnimListening : IAnimatorEventListener
	{
		/// <summary>
		/// Returns an Action, which is presumably used to stop this listening session.
		/// _delayStateAction receives the completion result.
		/// </summary>
		Action StartAnimationListening(AnimationTaskType _taskType, AnimatorEventType _animatorEventType,
			AnimationTaskManager.ELayer _layer, Action<bool> _delayStateAction);

		void StopAnimationListening();
	}

	/// <summary>
	/// TEntity is covariant (out), so a machine for a derived entity can be used where one for a
	/// base entity is expected.
	/// </summary>
	public interface IStateMachine<out TEntity>
	 : IUpdateable, ITurnUpdateable, IStateMachine
		where TEntity : IEntity
	{
		TEntity Entity { get; }
	}

	public interface IStateMachine<out TEntity, out THis>
	 : IUpdateable, ITurnUpdateable, IStateMachine, IStateMachine<TEntity>
		where TEntity : IEntity
	{
		THis This { get; }
	}

	/// <summary>
	/// _from and _to are the states before and after the change, in that order.
	/// </summary>
	public delegate void StateChangedHandler(IStateMachine _stateMachine, EStateType _from, EStateType _to);

	public delegate void TriggerAction(IStateMachine _stateMachine, bool _canceled);
}
