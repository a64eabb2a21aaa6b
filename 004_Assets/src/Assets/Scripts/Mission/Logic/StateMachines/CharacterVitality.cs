/*
 * Defines the life-and-death state machine for characters: a generic base that registers Alive,
 * Dead and Immortal, and a concrete machine for any ICharacterVitalityCarrierEntity. Alive may go
 * to Dead or Immortal, Immortal may only return to Alive, and no transition leaves Dead. The
 * initial state is Alive and cannot be overridden. Entering Dead kills the character, stamps the
 * current turn as its death turn and raises the died event.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines
{
	using Assets.Scripts.Mission.Logic.Combat;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;


	/// <summary>
	/// TThis names the concrete subclass, so the static registration and handler methods are typed
	/// to that subclass.
	/// </summary>
	public abstract class CharacterVitalityBase <TEntity, TThis> : StateMachineBase <TEntity, TThis> where TThis : CharacterVitalityBase <TEntity, TThis> where TEntity: ICharacterVitalityCarrierEntity
	{
		protected CharacterVitalityBase ( TEntity _entity ) : base ( _entity )
		{
		}


		//--------------------------------------------------------------
		//
		//Init Functions
		//
		//--------------------------------------------------------------
		

		protected static void InitCharacterVitalityBase ()
		{
			// The base machine's registration runs first, so the states below build on it.
			InitStateMachineBase ();

			// Alive and Immortal have no handlers here; derived machines can attach them, and the
			// combat variant adds an update handler to Alive.
			AddState ( EStateType.Character_Alive, null, null, null );
			AddState ( EStateType.Character_Dead, OnEnterDead, null, null );
			AddState ( EStateType.Character_Immortal, null, null, null );

			AddTransition ( EStateType.Character_Alive, EStateType.Character_Dead ); //Run this only once as there is an ImmortalState below. This State is only meant to prevent immortal entities from getting any death logic.
			AddTransition ( EStateType.Character_Alive, EStateType.Character_Immortal );
			AddTransition ( EStateType.Character_Immortal, EStateType.Character_Alive );

			// Links Immortal to player and enemy states: waiting for an animation, object and NPC
			// interaction, and parcour. Alive is linked to roaming, chasing and being-chased
			// states, and both are linked to the interaction NPC's Busy state.
			AddControlling ( EStateType.Character_Immortal, EStateMachineType.PlayerMain, EStateType.Generic_WaitingForAnim );
			AddControlling ( EStateType.Character_Immortal, EStateMachineType.PlayerMain, EStateType.PlayerMain_ObjectInteraction );
			AddControlling ( EStateType.Character_Immortal, EStateMachineType.PlayerMain, EStateType.PlayerMain_NpcInteraction );
			AddControlling ( EStateType.Character_Immortal, EStateMachineType.PlayerMain, EStateType.CombatCharacterMain_Parcour      );
			AddControlling ( EStateType.Character_Immortal, EStateMachineType.EnemyMain , EStateType.CombatCharacterMain_Parcour      );

			AddControlling ( EStateType.Character_Immortal, EStateMachineType.InteractionCharacterMain, EStateType.CharacterInteractionMain_Busy );
			
			AddControlling ( EStateType.Character_Alive, EStateMachineType.InteractionCharacterMain, EStateType.CharacterInteractionMain_Busy );

			AddControlling ( EStateType.Character_Alive, EStateMachineType.PlayerMain, EStateType.CombatCharacterMain_Roaming  );
			AddControlling ( EStateType.Character_Alive, EStateMachineType.PlayerMain, EStateType.PlayerMain_BeingChased       );
			AddControlling ( EStateType.Character_Alive, EStateMachineType.EnemyMain , EStateType.CombatCharacterMain_Roaming  );
			AddControlling ( EStateType.Character_Alive, EStateMachineType.EnemyMain , EStateType.EnemyMain_Chasing            );
		}


		//--------------------------------------------------------------
		//
		//Init Functions
		//
		//--------------------------------------------------------------

		
		public sealed override EStateType InitialState
		{
			// Sealed, so no derived vitality machine can start anywhere but Alive.
			get
			{
				return EStateType.Character_Alive;
			}
		}


		//--------------------------------------------------------------
		//
		//Functions
		//
		//--------------------------------------------------------------


		public static void OnEnterDead ( IStateMachine <TEntity> _stateMachine, IPayload _payload, IState <TEntity> _prevState, IState <TEntity> _currentState )
		{
			// Order matters: the kill is applied with no kill-type flag, then Character_DeathTurn
			// is stamped with LogicMain.CurrentTurn. The died event is raised last, so listeners
			// can already read the death turn.
			CharacterHelper.KillCharacter ( _stateMachine.Entity, EKillType.None );
			_stateMachine.Entity.CharacterStats.Set_int ( Stats.StatTypes.EStatType.Character_DeathTurn, LogicMain.CurrentTurn );

			_stateMachine.Entity.InvokeCharacterDied ();
		}
	}


	/// <summary>
	/// Concrete machine for any vitality carrier; it adds only its Type and an init entry point.
	/// </summary>
	public class CharacterVitality : CharacterVitalityBase <ICharacterVitalityCarrierEntity, CharacterVitality>
	{
		public CharacterVitality ( ICharacterVitalityCarrierEntity _entity ) : base ( _entity )
		{
		}


		public override EStateMachineType Type
		{
			get
			{
				return EStateMachineType.CharacterVitality;
			}
		}


		/// <summary>
		/// Registers the base vitality states and transitions for this concrete type.
		/// </summary>
		public static void InitCharacterVitality ()
		{
			InitCharacterVitalityBase ();
		}
	}
}
