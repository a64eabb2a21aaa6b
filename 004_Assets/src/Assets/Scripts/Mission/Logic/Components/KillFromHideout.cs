/*
 * Shared base for kills made from a hiding spot. Each update it tracks the nearest living enemy
 * around the assassin, decides whether selection is automatic, and ends the hiding state if the
 * assassin is exposed during a kill. Subclasses call base.Update first and then set m_isExecutable
 * from their own animation and range tests. OnKill delegates to their OnKillInternal and remembers
 * the target while the kill animation runs, and OnExitHideout restores the automatic defaults.
 */
using UnityEngine;

using SolraDor;
using SolraDor.Utils;

using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Motion.Hotspots;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class KillFromHideout : Component
	{
		/// <summary>
		/// Written by subclasses after base.Update, so base.Update always reads the value from the
		/// previous update.
		/// </summary>
		protected bool m_isExecutable;

		protected KillFromHideout(IEntity _entity) : base(_entity)
		{
			SelectedEnemy = null;
			AutoSelectionEnabled = true;
			KillTarget = EntityId.InvalidId;
		}

		public bool AutoSelectionEnabled { get; set; }

		public AssassinCharacter AssassinCharacter
		{
			get { return (AssassinCharacter)Entity; }
		}

		private void UpdateClosestEnemy()
		{
			EnemyCharacter closestEnemy = null;
			Vector3 assassinPos = AssassinCharacter.Position;
			float smallestContainedDistSquare = float.MaxValue;

			// Candidates come from a radius of 4 around the assassin, skipping detached or dead
			// enemies. The nearest is picked by squared distance; the result is null when none
			// qualify.
			foreach (EnemyCharacter enemy in LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(assassinPos, 4))
			{
				if (enemy.IsAttached && !CharacterHelper.GetIsDead(enemy))
				{
					float distSquare = (enemy.Position - assassinPos).sqrMagnitude;
					if (distSquare < smallestContainedDistSquare)
					{
						closestEnemy = enemy;
						smallestContainedDistSquare = distSquare;
					}
				}
			}
			ClosestEnemy = closestEnemy;
		}

		public virtual void Update()
		{
            // Without the entitlement, the selection, closest enemy and kill target are cleared on
            // every update and nothing else runs.
            if (!EntitlementExtensions.AreHidingSpotKillsUnlocked())
            {
                SelectedEnemy = null;
                ClosestEnemy = null;
                KillTarget = EntityId.InvalidId;
                return;
            }

            if (SelectedEnemy != null)
			{
				if (!SelectedEnemy.IsAttached || !SelectedEnemy.IsSelectable())
				{
					SelectedEnemy = null;
				}
			}

			var isMovementAllowed = AssassinCharacter.GetIsMovementAllowed();
			// When movement is blocked for any reason other than a target at the hideout, the
			// selection is dropped and auto-selection switches off until OnExitHideout turns it
			// back on.
			if (!isMovementAllowed)
			{
				var exceptionType = (PreventMovementExceptionTypes)AssassinCharacter.EntityStats.Get_int(EStatType.Player_MovementPreventedException);
				if (exceptionType != PreventMovementExceptionTypes.TARGET_AT_HIDEOUT)
				{
					SelectedEnemy = null;
					AutoSelectionEnabled = false;
				}
			}

			if (AutoSelectionEnabled)
			{
				UpdateClosestEnemy();

				// The closest enemy becomes the selection only while the last computed flag says
				// the kill was executable.
				SelectedEnemy = m_isExecutable ? ClosestEnemy : null;
			}
			else
			{
				ClosestEnemy = null;
			}


			// Exposure during the kill animation sets the exit flag on the hiding state's payload.
			// This expects the main state machine's current payload to be a HidingInObjectPayload;
			// any other type makes the cast throw.
			if (IsExecuting)
			{
				var myAssassChar = Entity.Cast<AssassinCharacter>();
				bool isExposed = myAssassChar.GetIsExposed();
				if (isExposed)
				{
					HidingInObjectState.HidingInObjectPayload payload = (HidingInObjectState.HidingInObjectPayload)CharacterHelper.GetMainStateMachine(myAssassChar).CurrentStatePayload;
					payload.ShouldExit = true;
				}
			}
			else
			{
				// Outside the kill animation the remembered target is cleared, so KillTarget
				// survives only the updates in which that animation is current.
				KillTarget = EntityId.InvalidId;
			}
		}

		public bool OnKill(EntityId _targetId)
		{
			bool executed = OnKillInternal(_targetId);
			if (executed)
			{
				KillTarget = _targetId;
			}
			return executed;
		}

		protected abstract bool OnKillInternal(EntityId _targetId);

		public void OnExitHideout()
		{
			AutoSelectionEnabled = true;
			SelectedEnemy = null;
			KillTarget = EntityId.InvalidId;
		}

		public abstract bool IsIdling { get; }
		public abstract bool IsExecuting { get; }
		/// <summary>
		/// Unlike IsExecutable, this also requires a selected enemy.
		/// </summary>
		public bool Executable { get { return IsExecutable && SelectedEnemy != null; } }
		public EnemyCharacter SelectedEnemy { get; set; }
		public EnemyCharacter ClosestEnemy { get; set; }

		protected AnimationTaskManager TaskManagerNPC
		{
			get
			{
				var enemy = SelectedEnemy;
				// Null when no enemy is selected; subclasses check for this before starting a
				// kill.
				if (enemy == null)
					return null;

				return enemy.UnityComponentCache.AnimationController.TaskManager;
			}
		}

		protected AnimationTaskManager TaskManagerAssassin
		{
			get
			{
				var assassinCharacter = Entity.Cast<AssassinCharacter>();
				return assassinCharacter.UnityComponentCache.AnimationController.TaskManager;
			}
		}

		public bool IsExecutable => m_isExecutable;

		public EntityId KillTarget { get; private set; }
	}

}
