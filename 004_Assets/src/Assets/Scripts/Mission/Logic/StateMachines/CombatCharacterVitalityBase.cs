/*
 * Extends character vitality for combat characters. Each update in Alive applies two bleeding
 * damage-over-time stats and then switches to Dead if health has reached zero. Entering Dead also
 * removes the buffs that BuffHelpers.CancelBuffOnDeath selects. A damage-over-time kill flags the
 * character with DoT, may grant the player a kill token on a nine-turn cooldown, and picks a death
 * animation from parcour, knockdown or cancellable-task state. A kill that cannot yet play its
 * animation is deferred by keeping a sliver of health and adding a huge damage buff.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines
{
	using System;
	using Animation.Tasks;
	using Assets.Scripts.Animation;
	using Assets.Scripts.Engine;
	using Assets.Scripts.Mission.Logic.Combat;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.Stats;
	using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
	using SolraDor.Messenger;
	using UnityEngine;


	public abstract class CombatCharacterVitalityBase <TEntity, TThis> : CharacterVitalityBase <TEntity, TThis> where TThis : CharacterVitalityBase <TEntity, TThis> where TEntity : Character, ICharacterVitalityCarrierEntity, IParticipantCarrier
	{
		protected CombatCharacterVitalityBase ( TEntity _entity ) : base ( _entity )
		{
		}


		//--------------------------------------------------------------
		//
		//Init Functions
		//
		//--------------------------------------------------------------
		

		protected static void InitCombatCharacterVitalityBase ()
		{
			// The base registration runs first; OverrideStateHandlers then replaces the handlers
			// it set for Alive and Dead. The new Dead handler calls the base one, so the kill, the
			// death turn and the died event are kept.
			CharacterVitalityBase <TEntity, TThis>.InitCharacterVitalityBase ();

			OverrideStateHandlers ( EStateType.Character_Alive, null, null,   OnUpdateAlive );
			OverrideStateHandlers ( EStateType.Character_Dead , OnEnterDead, null,           null );
		}


		//--------------------------------------------------------------
		//
		//Functions
		//
		//--------------------------------------------------------------


		public static new void OnEnterDead ( IStateMachine <TEntity> _stateMachine, IPayload _payload, IState <TEntity> _prevState, IState <TEntity> _currentState )
		{
			// The base death logic runs before buffs are removed.
			CharacterVitalityBase <TEntity, TThis>.OnEnterDead ( _stateMachine, _payload, _prevState, _currentState );

			IBuffsCarrier buffsCarrier = (IBuffsCarrier) _stateMachine.Entity;
			if ( buffsCarrier != null )
			{
				buffsCarrier.Buffs.RemoveBuffs ( BuffHelpers.CancelBuffOnDeath, int.MaxValue );
			}
		}


		public static void OnUpdateAlive ( IStateMachine <TEntity> _stateMachine, IPayload _payload, IState <TEntity> _currentState )
		{
			TEntity entity = _stateMachine.Entity;

			ApplyDamageOverTime ( (Character) entity, EStatType.Character_Conflict_BleedingDamage );
			// Relative bleeding is scaled by the player's Player_TotalDamage. For example, a stat
			// of 0.1 with total damage 200 gives 20 damage per update.
			ApplyDamageOverTime ( (Character) entity, EStatType.Character_Conflict_BleedingDamageRelative, LogicMain.PlayerEntity.PlayerStats.Get_float ( EStatType.Player_TotalDamage ) );
			
			// Checked after both damage-over-time passes, so a death caused by either pass moves
			// to Dead in the same update.
			if ( CharacterHelper.GetHasZeroHealth ( (Character) entity ) )
			{
				_stateMachine.ChangeState ( EStateType.Character_Dead );
			}
		}


		public static void ApplyDamageOverTime ( Character _target, EStatType _damageStat, float _factor = 1f)
		{
			// Skipping characters that are dead or about to die stops a second kill flag and kill
			// token for the same death.
			if ( CharacterHelper.GetDeadOrAboutToDie( _target ) )
			{
				return;
			}

			EntityStats stats = _target.CharacterStats;
			float damage = stats.Get_float ( _damageStat ) * _factor;
			
			// A zero or negative stat, or a zero factor, deals nothing.
			if ( damage <= 0.0f )
			{
				return;
			}

			bool hasZeroHealth = false;
			bool forceKnockdown = false;

			// Damage at or above float.MaxValue / 2 skips normal damage: health is zeroed and a
			// knockdown is forced. This pairs with the float.MaxValue buff added further down,
			// which sends the next pass here.
			if ( damage < float.MaxValue / 2f )
			{
				CombatHelper.ApplyGenericDamage ( null, _target, EApplyDamageFlags.IsSkillOrigin, damage );
				hasZeroHealth = CharacterHelper.GetHasZeroHealth ( _target );
			}
			else
			{
				_target.EntityStats.Set_float( EStatType.Character_Conflict_Health, 0f );
				hasZeroHealth = true;
				forceKnockdown = true;
			}

			if ( hasZeroHealth == true)
			{
				// The flag and the token are granted even when the target is detached; only the
				// animation below needs attachment.
				CharacterHelper.AddKillTypeFlag ( Engine.Helpers.Cast<ICharacterVitalityCarrierEntity> ( _target ), EKillType.DoT );
				GrantKillToken ( _damageStat );
			}

			
			if ( hasZeroHealth == false || _target.IsAttached == false )
			{
				return;
			}

			AnimationTaskManager animationTaskManager = _target.UnityComponentCache.AnimationController.TaskManager;

			// A character in parcour gets a broadcast cancel event, which needs no listener, and
			// then a knockdowned task.
			if ( CharacterHelper.GetIsInParcour ( _target ) == true )
			{
				Messenger.Instance.Broadcast ( new ParcourCancelEvent ( _target.Id, ParcourCancelEvent.ECancelType.Die ), SendMode.NoListenerRequired );
				animationTaskManager.CreateAnimationTaskKnockdowned ( null, _target, false, false );
			}
			else
			{
				AnimationTaskBase currentTask = animationTaskManager.GetCurrentTask ( AnimationTaskManager.ELayer.Base );
				// An already knocked-down character is told it got hit and plays a get-hit
				// animation with a random melee type offset from 1.
				if ( currentTask != null && currentTask.TaskType == AnimationTaskType.Knockdowned )
				{
					Engine.Helpers.Cast<AnimationTaskKnockdowned> ( currentTask ).OnGotHit ();
					animationTaskManager.CreateAnimationTaskGetHit ( (IPositionProvider) null, (AttackMeleeType) ( 1 + LogicMain.Random.Rand ( 0, 3 ) ) );
				}
				else
				{
					// The death reaction can start if it is forced, if no task is running, or if
					// the current task can be cancelled. A forced reaction first cancels the
					// base-layer task outright.
					if ( forceKnockdown == true || currentTask == null || currentTask.CanCancel () == true )
					{
						if ( forceKnockdown == true )
						{
							animationTaskManager.CancelCurrentTaskForced ( AnimationTaskManager.ELayer.Base );
						}

						UnityComponentCache ucc = _target.UnityComponentCache;
						Vector3 forward = ucc.Transform.forward;
						// The dot product of facing and the normalized agent velocity tests
						// forward movement. For example, facing (0,0,1) and velocity (0,0,3) give
						// 1.0, so the character is knocked down from a point one unit behind it. A
						// standing character has zero velocity, gets 0 and plays get-hit instead.
						float dotF =  Vector3.Dot ( forward, ucc.NavMeshAgent.velocity.normalized );

						if ( dotF > 0.1f )
						{
							IPositionProvider position = new SimplePositionProvider ( _target.Position - forward );
							RuleSystem.Effects.EffectsHelper.CharacterKnockdown ( position, _target, 50 );
						}
						else
						{
							animationTaskManager.CreateAnimationTaskGetHit ( (IPositionProvider) null, (AttackMeleeType) ( 1 + LogicMain.Random.Rand ( 0, 3 ) ) );
						}
					}
					else if ( currentTask.TaskType != AnimationTaskType.Dead )
					{
						// When the running task cannot be cancelled, the death is postponed:
						// health is set just above zero so the character stays alive. The
						// float.MaxValue buff on the same damage stat then makes a later pass take
						// the forced branch.
						_target.EntityStats.Set_float ( EStatType.Character_Conflict_Health, 0.0001f );
						_target.Buffs.AddBuff ( new AdditiveNumberBuff ( _damageStat, float.MaxValue ) );
					}
				}
			}
		}


		/// <summary>
		/// Only the two bleeding stats map to a token stat; any other stat returns without a token.
		/// With the nine-turn cooldown, a last token on turn 10 blocks turn 18 (gap 8) and allows
		/// turn 19. The turn is stamped only when IncreaseKillTokenCount reports success.
		/// </summary>
		private static void GrantKillToken ( EStatType _damageStat)
		{
			int cooldownInTurns;
			EStatType lastKillTokenStatType;

			switch ( _damageStat )
			{
				case EStatType.Character_Conflict_BleedingDamage:
				case EStatType.Character_Conflict_BleedingDamageRelative:
				{
					lastKillTokenStatType = EStatType.Player_LastTurnKillTokenFromBleeding;
					cooldownInTurns = 9;
					break;
				}
				default:
				{
					return;
				}
			}

			PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
			int lastKillTokenTurn =  playerStats.Get_int ( lastKillTokenStatType );

			if ( LogicMain.CurrentTurn - lastKillTokenTurn < cooldownInTurns ) //Skip if not enough time since last kill token.
			{
				return;
			}
				
			if ( CombatHelper.IncreaseKillTokenCount ( true ) == true )
			{
				playerStats.Set_int ( lastKillTokenStatType, LogicMain.CurrentTurn );
			}
		}
	}
}
