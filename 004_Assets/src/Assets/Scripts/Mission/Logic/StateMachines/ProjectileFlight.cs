/*
 * Drives a projectile entity from flight through arrival to removal as a state machine. After
 * RegisterTarget, it leaves Flying when the target character's animation raises a Projectile
 * animator event or finishes a DeployBomb task. Entering Arrived fires HitAction once and turns
 * the projectile's stats into absolute expiry and trigger turns. Arrived updates then count down:
 * a DeployTrigger projectile explodes when a living enemy is in range after its trigger delay and
 * otherwise expires, while other projectiles explode when the countdown ends. Explosion and expiry
 * both unregister the entity, and OnUnregistered releases any timer annotations still shown.
 */
using System;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.Combat;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	public class ProjectileFlight : StateMachineBase<Projectile, ProjectileFlight>, IAnimatorEventListener
	{
		public ProjectileFlight(Projectile _entity) : base(_entity)
		{
		}

		/// <summary>
		/// Fills the static state and transition tables for this machine type. C# keeps separate
		/// statics per closed generic type, so these tables belong to
		/// StateMachineBase&lt;Projectile, ProjectileFlight&gt; alone. It must run before any
		/// instance is built, because the base constructor creates payloads from the registered
		/// state list. Only Flying→Arrived, Flying→Expire and Arrived→Expire are allowed, and a
		/// second call would fail the duplicate-transition checks.
		/// </summary>
		public static void InitProjectileFlight()
		{
			InitStateMachineBase();

			AddState<State<Projectile>>(EStateType.Projectile_Flying, null, null, null);
			AddState<State<Projectile>>(EStateType.Projectile_Arrived, OnEnterArrived, null, OnUpdateArrived);
			AddState<State<Projectile>>(EStateType.Projectile_Expire, OnEnterExpire, null, null);

			AddTransition(EStateType.Projectile_Flying, EStateType.Projectile_Arrived);
			AddTransition(EStateType.Projectile_Flying, EStateType.Projectile_Expire);
			AddTransition(EStateType.Projectile_Arrived, EStateType.Projectile_Expire);
		}

		public override EStateType InitialState
		{
			get { return EStateType.Projectile_Flying; }
		}

		public Action<Projectile> HitAction { get; set; }
		public Action<Projectile> ExplodeAction { get; set; }

		public int ExpireTurn { get; private set; }
		public float TriggerRadius { get; private set; }
		public int TriggerTurn { get; private set; }

		private readonly BBList<ICombatAnnotation> m_activeAnnotations = new BBList<ICombatAnnotation>(2);

		private static void OnEnterArrived(IStateMachine<Projectile> _stateMachine, IPayload _payload,
			IState<Projectile> _prevState, IState<Projectile> _currentState)
		{

            var projectileFlight = _stateMachine.Cast<ProjectileFlight>();

            // trigger
            projectileFlight.Hit();

            // compute turns till expiration
            var projectileStats = projectileFlight.Entity.EntityStats;

			int expireDelayTurns = projectileStats.Get_int(EStatType.Projectile_Delay);
			int triggerDelayTurn = projectileStats.Get_int(EStatType.Projectile_TriggerDelay);
			float triggerRadius = projectileStats.Get_float(EStatType.Projectile_TriggerRadius);

			// round to round number of seconds
			if ( expireDelayTurns > 0 && expireDelayTurns%10 == 0 )
			{
				// A positive multiple of 10 gets one extra turn, for example 30 becomes 31, so the
				// arrival turn itself is not a tick value; ticks still fall at 30, 20 and 10 turns
				// left.
				++expireDelayTurns;
			}

			projectileFlight.ExpireTurn = LogicMain.CurrentTurn + expireDelayTurns;
			projectileFlight.TriggerTurn = LogicMain.CurrentTurn + triggerDelayTurn;
			projectileFlight.TriggerRadius = triggerRadius;
		}

		private static void OnUpdateArrived(IStateMachine<Projectile> _stateMachine, IPayload _payload,
			IState<Projectile> _currentState)
		{
            var projectileFlight = _stateMachine.Cast<ProjectileFlight>();

			var flightType = (EProjectileFlightType)projectileFlight.Entity.ProjectileStats.Get_int(EStatType.Projectile_FlightType);
			int turnsUntilExpire = projectileFlight.ExpireTurn - LogicMain.CurrentTurn;
			int turnsUntilTrigger = projectileFlight.TriggerTurn - LogicMain.CurrentTurn;

			switch ( flightType )
			{
				case EProjectileFlightType.DeployTrigger:
					{
						if ( turnsUntilTrigger <= 0 )
						{
							var entities = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(projectileFlight.Entity.Position,
								projectileFlight.TriggerRadius, CharacterHelper.FilterEnemyAlivePredicate);

							// Only asks whether the collection has a first element, so one enemy
							// in range is enough; break skips the expiry and tick checks for this
							// update.
							if ( entities.GetEnumerator().MoveNext() )
							{
								projectileFlight.Explode();
								break;
							}
						}

						// A timed-out DeployTrigger projectile goes through the Expire state
						// without exploding.
						if ( turnsUntilExpire <= 0 )
						{
							projectileFlight.Expire();
						}
						else if ( turnsUntilExpire % 10 == 0 )
						{
							// A tick happens every 10 turns left, which is one second at 0.1 s per
							// turn, and plays from the projectile's own AudioSource.
							var source = projectileFlight.Entity.GameObject.GetComponent<AudioSource>();
							var audioHandle = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_wpn_bomb_tripwire_ticktock,
								ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadAll);
							audioHandle.Load();
							audioHandle.Play(false, source, 0);
						}
					}
					break;

				default:
					{
						if ( turnsUntilExpire <= 0 )
						{
                            projectileFlight.Explode();
						}
						else if ( turnsUntilExpire % 10 == 0 )
						{
							// Shows whole seconds left, so 20 turns remaining displays 2.
							projectileFlight.AddAnnotation(CombatAnnotation.GetNumber(projectileFlight.Entity, (turnsUntilExpire/10),
								CombatAnnotation.Type.Timer));

							var source = projectileFlight.Entity.GameObject.GetComponent<AudioSource>();
							var audioHandle = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_wpn_bomb_tripwire_ticktock,
								ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadAll);
							audioHandle.Load();
							audioHandle.Play(false, source, 0);
						}
					}
					break;
			}
		}

		private static void OnEnterExpire(IStateMachine<Projectile> _stateMachine, IPayload _payload,
			IState<Projectile> _prevState, IState<Projectile> _currentState)
		{
			var projectileFlight = _stateMachine.Cast<ProjectileFlight>();
			projectileFlight.Vanish();
		}

		/// <summary>
		/// Clearing HitAction after the call keeps a later call from hitting twice.
		/// </summary>
		private void Hit()
		{
			if ( HitAction != null )
			{
				HitAction(Entity);
				HitAction = null;
			}
		}

		/// <summary>
		/// Runs ExplodeAction at most once. It then pushes ExpireTurn to Int32.MaxValue and zeroes
		/// TriggerRadius, so further Arrived updates cannot reach the expiry branch. It shakes the
		/// camera if the GameObject has a PlaceCameraShake, and unregisters the entity directly
		/// without entering Expire.
		/// </summary>
		private void Explode()
		{
			if ( ExplodeAction != null )
			{
				ExplodeAction(Entity);
				ExplodeAction = null;
			}

			ExpireTurn = Int32.MaxValue;
			TriggerRadius = 0.0f;

			var placeCameraShake = Entity.GameObject.GetComponent<PlaceCameraShake>();
			if ( placeCameraShake != null )
			{
				placeCameraShake.OnExplode();
			}
			
			Vanish();
		}

		/// <summary>
		/// The guard is needed because Expire→Expire is not a registered transition. Entering
		/// Expire unregisters the entity through OnEnterExpire.
		/// </summary>
		public void Expire()
		{
			if ( CurrentStateType != EStateType.Projectile_Expire )
			{
				ChangeState(EStateType.Projectile_Expire);
			}
		}

		private void Vanish()
		{
			LogicMain.EntityManager.UnregisterEntity(Entity);
		}

		/// <summary>
		/// Subscribes to the target's animation controller. GetAnimationController later finds that
		/// controller again through the Projectile_TargetId stat when unsubscribing, so the stat
		/// must name this same character.
		/// </summary>
		public void RegisterTarget(Character _targetEntity)
		{
			var animController = _targetEntity.UnityComponentCache.AnimationController;
			animController.DataController.RegisterEventListener(this);
			animController.TaskManager.AnimationTaskExited += OnAnimationTaskExited;
		}

		public bool OnAnimatorEvent(AnimatorEvent _event)
		{
			if ( _event.Type != AnimatorEventType.Projectile )
			{
				return false;
			}

			GetAnimationController().TaskManager.AnimationTaskExited -= OnAnimationTaskExited;
			ChangeState(EStateType.Projectile_Arrived);

			return true;
		}

		/// <summary>
		/// Acts only when a DeployBomb task ends: it removes both subscriptions and moves to
		/// Arrived unless already there, since Arrived→Arrived is not registered.
		/// </summary>
		private void OnAnimationTaskExited(object _sender, AnimationTaskManager.AnimationTaskEventArgs _args)
		{
			if ( _args.AnimationTask.TaskType != AnimationTaskType.DeployBomb )
			{
				return;
			}

			var animController = GetAnimationController();
			animController.DataController.UnregisterEventListener(this);
			animController.TaskManager.AnimationTaskExited -= OnAnimationTaskExited;

			if ( CurrentStateType != EStateType.Projectile_Arrived )
			{
				ChangeState(EStateType.Projectile_Arrived);
			}
		}

		private AnimationController GetAnimationController()
		{
			var projStats = Entity.ProjectileStats;
			var targetEntity =
				projStats.Get_EntityId(EStatType.Projectile_TargetId)
					.GetEntity<Character>();

			return targetEntity.UnityComponentCache.AnimationController;
		}

		private void AddAnnotation(ICombatAnnotation _annotation)
		{
			_annotation.OnRelease += OnAnnotationRelease;
			m_activeAnnotations.Add(_annotation);
		}

		private void OnAnnotationRelease(ICombatAnnotation _o)
		{
			m_activeAnnotations.Remove(_o);
			_o.OnRelease -= OnAnnotationRelease;
		}

		/// <summary>
		/// The loop ends only if each Release removes its entry through OnAnnotationRelease; an
		/// annotation that never raised OnRelease would keep Count above zero.
		/// </summary>
		public override void OnUnregistered()
		{
			while ( m_activeAnnotations.Count > 0 )
			{
				m_activeAnnotations[0].Release();
			}

			base.OnUnregistered();
		}

		public override void Detach()
		{
			var gameObject = Entity.GameObject;
			base.Detach();
			UnityEngine.Object.Destroy(gameObject);
		}

		public override EStateMachineType Type
		{
			get { return EStateMachineType.ProjectileFlight; }
		}
	}
}
