/*
 * Bench variant of the hideout kill. The kill is offered while the player is in the bench idle
 * animation and the enemy stands within a fixed straight-line distance of any locator of the
 * current bench. Executing it starts paired bench animations, marks the target dead, records the
 * turn on the bench and notifies the bench manager.
 */
using UnityEngine;
using SolraDor;
using SolraDor.Utils;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Motion.Hotspots;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Animation.Tasks;
using AcierProtocol;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.Components
{


	public class KillFromBench : KillFromHideout
	{
		public KillFromBench(IEntity _entity) : base(_entity) { }

		public override int Priority => (int)LogicConstants.ComponentPriorities.KillFromBench;

		public override bool IsIdling
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.BenchIdle;
			}
		}

		public override bool IsExecuting
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.BenchKillInstigator;
			}
		}

		public override void Update()
		{

			base.Update();

			// base.Update has already chosen SelectedEnemy from the previous flag, so the value
			// computed here takes effect on auto-selection one update later.
			m_isExecutable = IsIdling;

			if (IsExecutable)
			{
				bool distanceOk = false;
				// With auto-selection on, SelectedEnemy is set only once the flag is true, so the
				// range test uses ClosestEnemy instead of waiting on its own result.
				var enemy = AutoSelectionEnabled ? this.ClosestEnemy : this.SelectedEnemy;
				var benchManager = HotspotService.Instance.BenchManager.Current;

                if (enemy != null && benchManager != null)
                {
                    // Uses straight-line distance to locator positions rather than plane distance,
                    // so an enemy on any side of the bench can qualify.
                    distanceOk = benchManager.InteractionLocators.GetSimpleDistanceToTarget(enemy.GameObject) <= AnimationController.BenchTargetDistanceMax;
				}

				m_isExecutable = distanceOk;
			}
		}

		protected override bool OnKillInternal(EntityId _targetId)
		{
			bool _executed = false;
			// Only the enemy currently selected can be killed, and only while the flag from the
			// last Update holds.
			if (IsExecutable && this.SelectedEnemy != null && _targetId == SelectedEnemy.Id)
			{
				if (this.TaskManagerAssassin != null && this.TaskManagerNPC != null)
				{
					var targetEnemy = SelectedEnemy;
					var playerFoot = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.Animator.GetBoneTransform(HumanBodyBones.LeftFoot);
					float playerHeight = Vector3.Distance(playerFoot.position, targetEnemy.GameObject.transform.position);

					var distance = AnimationController.BenchTargetDistance;
					var distanceRel = AnimationController.BenchTargetDistanceRelative;

					var attackFrom = AnimationHelper.DetermineDirectionFrontOrBack(LogicMain.Player.gameObject, targetEnemy.GameObject);
					TaskManagerAssassin.CreateAnimationTaskBenchKillInstigator(LogicMain.Player, targetEnemy.GameObject, distance, distanceRel, attackFrom);
					// The instigator's direction is worked out from the two positions, while the
					// target always uses the front direction.
					TaskManagerNPC.CreateAnimationTaskBenchKillTarget(targetEnemy.GameObject, HotspotService.Instance.BenchManager.Current, distance, distanceRel, AnimationController.Direction.Front);

					CharacterHelper.KillCharacter(targetEnemy, EKillType.AssassinationBench);

					//Save start turn for bench for easier killability later
					HotspotService.Instance.BenchManager.Current.AssassinationStartTurn = LogicMain.CurrentTurn;

					HotspotService.Instance.BenchManager.KillFromBench(PlayerHelper.Entity);
					_executed = true;
				}
			}
			return _executed;
		}
	}
}
