/*
 * Keeps a character's weapon of one category sheathed, drawn or dropped, using a state machine
 * whose states, transitions and per-weapon-type animation tables are registered once in static
 * setup. Callers set ChosenWeaponState. CheckWeaponState runs on entering and on each update of
 * the Sheathed and Unsheathed states and compares that choice with the current state. It then
 * forces Detached, schedules the target state directly for an unattached entity, or starts a
 * sheath or unsheath animation and waits in Generic_WaitingForAnim. Sheathing waits
 * WeaponSheathDelay after the last sheath request, and the category's WeaponHandler is kept in
 * step on state entry and on attach.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Helpers;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Animation.Tasks;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.StateMachines {
	/// <summary>
	/// Shared base for the melee and ranged subclasses, which differ only in weapon category and
	/// machine type. All instances share the static state table and the animation parameter arrays.
	/// </summary>
	public abstract class CharacterDrawWeaponBase :	StateMachineAnimListeningBase
													<	Entities.Character,
														CharacterDrawWeaponBase > {
		#region nested types

		/// <summary>
		/// One row of the sheath or unsheath table: how to start the switch animation, an optional
		/// animation for an entity attached while already in that state, and the task type and
		/// layer given to the wait state.
		/// </summary>
		class StateSwitchAnimationParams {
			public Func< AnimationTaskManager, bool > m_animationTaskFactoryMethod;
			/// <summary>
			/// Null where no attach-time animation is needed; only the bow and crossbow unsheath
			/// rows set it.
			/// </summary>
			public Func< AnimationTaskManager, bool > m_attachAnimationTaskFactoryMethod;
			public AnimationTaskType m_animationTaskType;
			public AnimationTaskManager.ELayer m_layer;
		}

		#endregion

		#region fields

		/// <summary>
		/// Minimum time, in LogicMain.CurrentTime units, between the last sheath request and the
		/// start of the sheath animation.
		/// </summary>
		const float WeaponSheathDelay	= 2.0f;
		readonly EWeaponCategory m_weaponCategory;
		readonly EWeaponType m_weaponType;
		EWeaponState m_chosenWeaponState;
		/// <summary>
		/// Time of the latest sheath request. It is zero until the first request, so an early
		/// sheath still waits until CurrentTime reaches WeaponSheathDelay.
		/// </summary>
		float m_lastWeaponSwitchRequested;

		#endregion

		#region static fields

		/// <summary>
		/// Indexed by the weapon type's numeric value and filled in InitCharacterDrawWeaponBase,
		/// which must run before any machine looks up its parameters. Slots that setup never
		/// assigns stay null.
		/// </summary>
		static readonly StateSwitchAnimationParams[] UnsheathParams = new StateSwitchAnimationParams[ 3 ];
		static readonly StateSwitchAnimationParams[] SheathParams = new StateSwitchAnimationParams[ 3 ];

		#endregion

		#region constructor

		protected CharacterDrawWeaponBase( Entities.Character _entity,
										   EWeaponCategory _weaponCategory,
										   EWeaponType _type ) : base( _entity ) {
			this.m_weaponCategory = _weaponCategory;
			this.m_weaponType = _type;
		}

		#endregion

		#region properties

		public EWeaponCategory WeaponCatgory {
			get { return this.m_weaponCategory; }
		}

		public EWeaponType WeaponType {
			get { return this.m_weaponType; }
		}

		#endregion

		/// <summary>
		/// Registers the four states with their enter, exit and update handlers, the allowed
		/// transitions, the states of other machine types each state is paired with through
		/// AddControlling, and the per-weapon-type animation rows. Detached can only leave toward
		/// the wait state or Sheathed, so a dropped weapon is never drawn directly.
		/// </summary>
		public static void InitCharacterDrawWeaponBase() {
			StateMachineAnimListeningBase< Entities.Character, CharacterDrawWeaponBase >.InitStateMachineAnimListeningBase();
			
			AddState< State< Entities.Character > >( EStateType.CharacterDrawWeapon_Sheathed,
													 OnEnterSheath,
													 null,
													 OnUpdateSheathed );
			AddState< State< Entities.Character > >( EStateType.CharacterDrawWeapon_Unsheathed,
													 OnEnterUnsheath,
													 null,
													 OnUpdateUnsheathed );
			AddState< State< Entities.Character > >( EStateType.CharacterDrawWeapon_Detached,
													 OnEnterDetached );
			// The wait state is a callback delay state; entering and leaving it turns the weapon
			// handler's animator event listening on and off.
			AddState< CallbackDelayState< Entities.Character > >( EStateType.Generic_WaitingForAnim,
																  OnEnterWaitingForAnim,
																  OnExitWaitingForAnim );
			
			AddTransition( EStateType.CharacterDrawWeapon_Sheathed, EStateType.Generic_WaitingForAnim );
			AddTransition( EStateType.CharacterDrawWeapon_Sheathed, EStateType.CharacterDrawWeapon_Unsheathed );
			AddTransition( EStateType.CharacterDrawWeapon_Sheathed, EStateType.CharacterDrawWeapon_Detached );
			
			AddTransition( EStateType.CharacterDrawWeapon_Unsheathed, EStateType.Generic_WaitingForAnim );
			AddTransition( EStateType.CharacterDrawWeapon_Unsheathed, EStateType.CharacterDrawWeapon_Sheathed );
			AddTransition( EStateType.CharacterDrawWeapon_Unsheathed, EStateType.CharacterDrawWeapon_Detached );

			AddTransition( EStateType.Generic_WaitingForAnim, EStateType.CharacterDrawWeapon_Sheathed );
			AddTransition( EStateType.Generic_WaitingForAnim, EStateType.CharacterDrawWeapon_Unsheathed );
			AddTransition( EStateType.Generic_WaitingForAnim, EStateType.CharacterDrawWeapon_Detached );
			
			AddTransition( EStateType.CharacterDrawWeapon_Detached, EStateType.Generic_WaitingForAnim );
			AddTransition( EStateType.CharacterDrawWeapon_Detached, EStateType.CharacterDrawWeapon_Sheathed );


			AddControlling( EStateType.CharacterDrawWeapon_Sheathed,
							EStateMachineType.AssassinApproachingTarget,
							EStateType.AssassinApproachingTarget_Approaching );
			AddControlling( EStateType.CharacterDrawWeapon_Sheathed,
							EStateMachineType.PlayerMain,
							EStateType.CombatCharacterMain_Roaming );
			AddControlling( EStateType.CharacterDrawWeapon_Sheathed,
							EStateMachineType.EnemyMain,
							EStateType.CombatCharacterMain_Roaming );

			AddControlling( EStateType.CharacterDrawWeapon_Unsheathed,
							EStateMachineType.EnemyMain,
							EStateType.EnemyMain_Chasing );
			AddControlling( EStateType.CharacterDrawWeapon_Unsheathed,
							EStateMachineType.EnemyMain,
							EStateType.CombatCharacterMain_Combat );
			AddControlling( EStateType.CharacterDrawWeapon_Unsheathed,
							EStateMachineType.PlayerMain,
							EStateType.CombatCharacterMain_Combat );
			AddControlling( EStateType.CharacterDrawWeapon_Unsheathed,
							EStateMachineType.AssassinApproachingTarget,
							EStateType.AssassinApproachingTarget_Approaching );
			
			AddControlling( EStateType.Generic_WaitingForAnim,
							EStateMachineType.EnemyMain,
							EStateType.EnemyMain_Chasing );
			AddControlling( EStateType.Generic_WaitingForAnim,
							EStateMachineType.EnemyMain,
							EStateType.CombatCharacterMain_Combat );
			AddControlling( EStateType.Generic_WaitingForAnim,
							EStateMachineType.PlayerMain,
							EStateType.CombatCharacterMain_Combat );
			AddControlling( EStateType.Generic_WaitingForAnim,
							EStateMachineType.AssassinApproachingTarget,
							EStateType.AssassinApproachingTarget_Approaching );
			
			AddControlling( EStateType.CharacterDrawWeapon_Detached,
							EStateMachineType.CharacterVitality,
							EStateType.Character_Dead );
			AddControlling( EStateType.CharacterDrawWeapon_Detached,
							EStateMachineType.PlayerVitality,
							EStateType.Character_Dead );
			AddControlling( EStateType.CharacterDrawWeapon_Detached,
							EStateMachineType.EnemyVitality,
							EStateType.Character_Dead );
			
			
			// Sword and crossbow switches play on the upper-body layer, while the bow uses the
			// base layer, as GetUnsheathAnimationLayer reports.
			UnsheathParams[ ( ushort )EWeaponType.SwordOneHanded ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskUnsheathWeapon() ),
				m_attachAnimationTaskFactoryMethod	= null,
				m_animationTaskType					= AnimationTaskType.UnsheathWeapon,
				m_layer								= AnimationTaskManager.ELayer.UpperBody
			};
			
			SheathParams[ ( ushort )EWeaponType.SwordOneHanded ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskSheathWeapon() ),
				m_attachAnimationTaskFactoryMethod	= null,
				m_animationTaskType					= AnimationTaskType.SheathWeapon,
				m_layer								= AnimationTaskManager.ELayer.UpperBody
			};
			
			// OnAttachedAndInitialized uses the force-play variant to put an entity that is
			// attached while already drawn straight into the drawn pose.
			UnsheathParams[ ( ushort )EWeaponType.Bow ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskUnsheathBow() ),
				m_attachAnimationTaskFactoryMethod	= ( _manager => _manager.CreateAnimationTaskUnsheathBowForcePlay() ),
				m_animationTaskType					= AnimationTaskType.UnsheathBow,
				m_layer								= AnimationTaskManager.ELayer.Base
			};
			
			SheathParams[ ( ushort )EWeaponType.Bow ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskSheathBow() ),
				m_attachAnimationTaskFactoryMethod	= null,
				m_animationTaskType					= AnimationTaskType.SheathBow,
				m_layer								= AnimationTaskManager.ELayer.Base
			};
			
			UnsheathParams[ ( ushort )EWeaponType.Crossbow ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskUnsheathCrossbow() ),
				m_attachAnimationTaskFactoryMethod	= ( _manager => _manager.CreateAnimationTaskUnsheathCrossbowForcePlay() ),
				m_animationTaskType					= AnimationTaskType.UnsheathCrossbow,
				m_layer								= AnimationTaskManager.ELayer.UpperBody
			};
			
			SheathParams[ ( ushort )EWeaponType.Crossbow ] = new StateSwitchAnimationParams {
				m_animationTaskFactoryMethod		= ( _manager => _manager.CreateAnimationTaskSheathCrossbow() ),
				m_attachAnimationTaskFactoryMethod	= null,
				m_animationTaskType					= AnimationTaskType.SheathCrossbow,
				m_layer								= AnimationTaskManager.ELayer.UpperBody
			};
		}

		public static AnimationTaskManager.ELayer GetUnsheathAnimationLayer( EWeaponType _weaponType ) {
			return UnsheathParams[ (uint)_weaponType ].m_layer;
		}

		public override EStateType InitialState {
			get { return EStateType.CharacterDrawWeapon_Sheathed; }
		}
		
		public EWeaponState ChosenWeaponState {
			get { return this.m_chosenWeaponState; }
			set {
				// Repeated values are ignored, and so is any change while Detached. A dropped
				// weapon cannot be re-chosen here; ReattachDroppedWeapon is the way back.
				if ( this.m_chosenWeaponState == value ) {
					return;
				}
				if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Detached ) {
					return;
				}
				this.m_chosenWeaponState = value;
				
				// A sheath request only stamps the time and leaves the actual sheath to a later
				// update, which waits WeaponSheathDelay. Drawing or dropping is acted on at once.
				// Example: a sheath request at time 10 starts the sheath animation on the first
				// update at or after time 12.
				EStateType state = this.ChosenWeaponState.ToStateType();
				if ( state == EStateType.CharacterDrawWeapon_Sheathed ) {
					this.m_lastWeaponSwitchRequested = LogicMain.CurrentTime;
				} else {
					this.CheckWeaponState();
				}
			}
		}
		/// <summary>
		/// Re-syncs the visuals once the entity is attached. For a drawn weapon with an attach-time
		/// row, it force-plays the drawn pose. It then sets the handler's drawn flag from the state
		/// and attaches the weapon unless the state is Detached.
		/// </summary>
		public override void OnAttachedAndInitialized() {
			base.OnAttachedAndInitialized();
			bool unsheathed = (CurrentStateType == EStateType.CharacterDrawWeapon_Unsheathed);
			bool detached = CurrentStateType == EStateType.CharacterDrawWeapon_Detached;
			if ( !detached ) {
				StateSwitchAnimationParams[] stateSwitchParams =
					unsheathed ? UnsheathParams : SheathParams;
				StateSwitchAnimationParams animParams = GetStateSwitchParams( stateSwitchParams );
				if ( animParams.m_attachAnimationTaskFactoryMethod != null ) {
					AnimationTaskManager manager = Entity.UnityComponentCache.AnimationController.TaskManager;
					animParams.m_attachAnimationTaskFactoryMethod( manager );
				}
			}

			
			WeaponHandler handler = GetWeaponHandler();
			if ( handler != null ) {
				handler.WeaponDrawn = unsheathed;
				handler.ForceAttach( !detached );
			}
		}

		/// <summary>
		/// Only a Detached weapon is reattached, and it comes back sheathed without animation.
		/// </summary>
		public void ReattachDroppedWeapon() {
			if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Detached ) {
				this.ForceInstantSheathedWeapon();
			}
		}

		/// <summary>
		/// Skipped when already sheathed or at zero health. Writes the field directly rather than
		/// through ChosenWeaponState, so no sheath timestamp is stored and the Detached guard does
		/// not apply.
		/// </summary>
		public void ForceInstantSheathedWeapon() {
			if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Sheathed ||
				CharacterHelper.GetHasZeroHealth(Entity) ) {
				return;
			}
				
			this.m_chosenWeaponState = EWeaponState.Sheathed;
			this.ChangeStateForced( EStateType.CharacterDrawWeapon_Sheathed );
			// The logical state is already Sheathed here; an unattached entity has no animation to
			// finish.
			if ( !Entity.IsAttached ) {
				return;
			}
			AnimationTaskManager manager = Entity.UnityComponentCache.AnimationController.TaskManager;
			// A sheath animation still running on the upper body is jumped to its end so the
			// visuals match the forced state.
			if ( manager.GetCurrentTaskType( AnimationTaskManager.ELayer.UpperBody ) == AnimationTaskType.SheathWeapon ) {
				AnimationTaskSheathWeapon task = manager.GetCurrentTask( AnimationTaskManager.ELayer.UpperBody ) as AnimationTaskSheathWeapon;
				task.SheathInstant();
			}
		}

		public override int TurnUpdateIntervalTurns {
			get { return BucketTurnUpdateIntervalTurns; }
		}

		/// <summary>
		/// The order of checks matters. An already Detached machine is final. A chosen Detached
		/// wins even over death and cancels any pending animation wait. After that, dead or dying
		/// characters, blocked conditions, parkour and an already scheduled state all postpone the
		/// decision, which is retried on the next Sheathed or Unsheathed update.
		/// </summary>
		void CheckWeaponState() {
			if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Detached ) {
				return;
			}
			EStateType state = this.ChosenWeaponState.ToStateType();
			if ( state == EStateType.CharacterDrawWeapon_Detached ) {
				if ( this.IsCurrentOrScheduled( EStateType.Generic_WaitingForAnim ) ) {
					DelayState.AbortDelayState( this, EStateType.Generic_WaitingForAnim );
				}
				this.ChangeStateForced( EStateType.CharacterDrawWeapon_Detached );
				return;
			}
			
			if ( CharacterHelper.GetDeadOrAboutToDie( Entity ) ) {
				return;
			}

			// Drawing is only allowed while the condition machine is Normal or ThreateningVictim;
			// sheathing is not restricted here. Machines without a condition carrier skip this
			// check.
			ICharacterConditionCarrier conditionCarrier = Entity.StateMachines as ICharacterConditionCarrier;
			if ( conditionCarrier != null ) {
				EStateType conditionType = conditionCarrier.CharacterCondition.CurrentStateType;
				bool allowSheath =	( conditionType == EStateType.CharacterCondition_Normal ||
									  conditionType == EStateType.CharacterCondition_ThreateningVictim );
				if ( !allowSheath && state == EStateType.CharacterDrawWeapon_Unsheathed ) {
					return;
				}
			}
			
			if ( CharacterHelper.GetIsInParcour(Entity) || this.ScheduledStateType != EStateType.None ) {
				return;
			}
			if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Sheathed &&
				state == EStateType.CharacterDrawWeapon_Unsheathed ){
				if ( !AllowUnsheathWeapon() ) {
					return;
				}
				// Attached entities animate the draw and enter the wait state; unattached ones
				// have nothing to animate and switch state straight away.
				if ( Entity.IsAttached ) {
					this.DelayUnsheathWeapon();
				} else {
					this.ScheduleStateChangeForced( state );
				}
			}
			else if ( this.CurrentStateType == EStateType.CharacterDrawWeapon_Unsheathed &&
				state == EStateType.CharacterDrawWeapon_Sheathed ){
				if ( Entity.IsAttached ) {
					if ( LogicMain.CurrentTime - WeaponSheathDelay >= this.m_lastWeaponSwitchRequested ) {
						this.DelaySheathWeapon();
					};
				} else {
					// An unattached entity sheathes at once, without waiting for the delay.
					this.ScheduleStateChangeForced( state );
				}
			}
		}

		/// <summary>
		/// Sets the weapon's visibility on entry, then re-runs the check. A choice changed while
		/// the switch animation played is therefore acted on without waiting for the next update.
		/// </summary>
		static void OnEnterSheath(	IStateMachine< Entities.Character > _stateMachine,
									IPayload _payload,
									IState< Entities.Character > _currentState,
									IState< Entities.Character > _nextState ) {
			ForceWeaponVisibility( _stateMachine, false );
			_stateMachine.Cast< CharacterDrawWeaponBase >().CheckWeaponState();
		}

		static void OnEnterUnsheath(	IStateMachine< Entities.Character > _stateMachine,
										IPayload _payload,
										IState< Entities.Character > _currentState,
										IState< Entities.Character > _nextState ) {
			ForceWeaponVisibility( _stateMachine, true );
			_stateMachine.Cast< CharacterDrawWeaponBase >().CheckWeaponState();
		}

		static void OnUpdateSheathed(	IStateMachine< Character > _stateMachine,
										IPayload _payload,
										IState< Character > _currentState ) {
			_stateMachine.Cast< CharacterDrawWeaponBase >().CheckWeaponState();
		}

		static void OnUpdateUnsheathed(	IStateMachine< Character > _stateMachine,
										IPayload _payload,
										IState< Character > _currentState ) {
			_stateMachine.Cast< CharacterDrawWeaponBase >().CheckWeaponState();
		}

		/// <summary>
		/// The weapon is only dropped into the world when the character is attached; otherwise only
		/// the state records the drop.
		/// </summary>
		static void OnEnterDetached(	IStateMachine< Entities.Character > _stateMachine,
										IPayload _payload,
										IState< Entities.Character > _currentState,
										IState< Entities.Character > _nextState ) {
			if ( _stateMachine.Entity.IsAttached ) {
				WeaponHandler handler =
					_stateMachine.Cast< CharacterDrawWeaponBase >().GetWeaponHandler();
				if ( handler != null ) {
					handler.DropToFloor( _stateMachine.Entity );
				}
			}
		}

		/// <summary>
		/// Animator event listening is limited to the time spent waiting for a switch animation;
		/// OnExitWaitingForAnim stops it on every way out.
		/// </summary>
		static void OnEnterWaitingForAnim(	IStateMachine< Entities.Character > _statemachine,
											IPayload _payload,
											IState< Character > _prevstate,
											IState< Character > _currentstate ) {
			if ( _statemachine.Entity.IsAttached ) {
				WeaponHandler handler = _statemachine.Cast< CharacterDrawWeaponBase >().GetWeaponHandler();
				if ( handler != null ) {
					handler.StartListenForAnimatorEvents();
				}
			}
		}

		static void OnExitWaitingForAnim(	IStateMachine< Entities.Character > _statemachine,
											IPayload _payload,
											IState< Character > _currentstate,
											IState< Character > _nextstate ) {
			if ( _statemachine.Entity.IsAttached ) {
				WeaponHandler handler = _statemachine.Cast< CharacterDrawWeaponBase >().GetWeaponHandler();
				if ( handler != null ) {
					handler.StopListenForAnimatorEvents();
				}
			}
		}

		bool DelayUnsheathWeapon() {
			return this.StartStateSwitchAnimation( UnsheathParams, EStateType.CharacterDrawWeapon_Unsheathed );
		}

		bool DelaySheathWeapon() {
			return this.StartStateSwitchAnimation( SheathParams, EStateType.CharacterDrawWeapon_Sheathed );
		}

		/// <summary>
		/// Returns false when the weapon type has no row or the factory reports that the animation
		/// task was not started. The state is then unchanged, so the next update retries. On
		/// success, the machine enters the wait state and is given the target state, the task type
		/// and the layer.
		/// </summary>
		bool StartStateSwitchAnimation( StateSwitchAnimationParams[] _stateSwitchParams, EStateType _delayedState ) {
			StateSwitchAnimationParams animParams = this.GetStateSwitchParams( _stateSwitchParams );
			if ( animParams == null ) {
				return false;
			}

			AnimationTaskManager manager = Entity.UnityComponentCache.AnimationController.TaskManager;
			if( animParams.m_animationTaskFactoryMethod( manager ) ) {
				DelayState.EnterCallbackDelayState(
					this,
					EStateType.Generic_WaitingForAnim,
					_delayedState,
					_delayedState,
					animParams.m_animationTaskType,
					animParams.m_layer,
					false );
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unattached entities are always allowed to draw. Otherwise it walks from the base layer's
		/// current animator state machine up through its parents and refuses if any of them is the
		/// coin-throw reaction machine, so a state nested deep inside that reaction still blocks
		/// drawing.
		/// </summary>
		private bool AllowUnsheathWeapon() {
			if ( !this.Entity.IsAttached ) {
				return true;
			}
		
			for ( AnimatorStateMachineStatic.StateMachine stateMachine =
				Entity.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachine(
					AnimationTaskManager.ELayer.Base );
				stateMachine != null;
				stateMachine = stateMachine.ParentStateMachine) {
				if ( stateMachine.NameHash == AnimationStateMachineHashes.StateMachine_CoinThrowReaction.NameHash ) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Picks this machine's row by weapon type; the result is null for a type whose slot setup
		/// never filled.
		/// </summary>
		StateSwitchAnimationParams GetStateSwitchParams( StateSwitchAnimationParams[] _stateSwitchParams ) {
			return _stateSwitchParams[ ( uint )this.m_weaponType ];
		}

		/// <summary>
		/// The handler is looked up by category on every call, and callers handle a null result.
		/// </summary>
		public WeaponHandler GetWeaponHandler() {
			return Entity.WeaponHandlerCache.GetWeaponHandler( this.m_weaponCategory );
		}

		/// <summary>
		/// Forces the weapon attached before setting whether it is drawn, so both rest states show
		/// the weapon on the character.
		/// </summary>
		static void ForceWeaponVisibility(	IStateMachine< Entities.Character > _statemachine,
											bool _visible ) {
			if ( _statemachine.Entity.IsAttached ) {
				WeaponHandler handler = _statemachine.Cast< CharacterDrawWeaponBase >().GetWeaponHandler();
				if ( handler != null ) {
					handler.ForceAttach( true );
					handler.WeaponDrawn = _visible;
				}
			}
		}
	}
}
