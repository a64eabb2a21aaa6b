/*
 * Haystack variant of the hideout kill. The kill is offered while the player is in the haystack
 * idle animation and the enemy stands in front of exactly one locator plane of the current
 * haystack, within a maximum plane distance. Executing it starts paired instigator and target
 * animations using that plane distance and marks the target dead.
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

namespace Assets.Scripts.Mission.Logic.Components
{

	public class KillFromHaystack : KillFromHideout
	{
		public KillFromHaystack(IEntity _entity) : base(_entity) { }

		public override int Priority => (int)LogicConstants.ComponentPriorities.KillFromHaystack;

		public override bool IsIdling
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.HayStackIdle;
			}
		}

		public override bool IsExecuting
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.HayStackKillInstigator;
			}
		}

		public override void Update()
		{
			base.Update();

			m_isExecutable = IsIdling;

			if (IsExecutable)
			{
				bool distanceOk = false;
				bool positionOk = false;
				var enemy = AutoSelectionEnabled ? this.ClosestEnemy : this.SelectedEnemy;
				if (enemy != null && HotspotService.Instance.HaystackManager.Current != null)
				{
					// Plane distance is float.MaxValue when the enemy is in front of no plane, so
					// that case never passes this check.
					distanceOk = HotspotService.Instance.HaystackManager.Current.InteractionLocators.GetDistanceToTarget(enemy.GameObject) <= AnimationController.HaystackTargetDistanceMax;
					positionOk = TargetPositionIsValid(enemy.GameObject);
				}
				m_isExecutable = distanceOk && positionOk;
			}
		}

		protected override bool OnKillInternal(EntityId _targetId)
		{
			bool _executed = false;
			if (IsExecutable && this.SelectedEnemy != null && _targetId == SelectedEnemy.Id)
			{
				if (this.TaskManagerAssassin != null && this.TaskManagerNPC != null)
				{
					var targetEnemy = this.SelectedEnemy;
					// Recomputed at kill time so both animations get the current gap between the
					// target and the nearest facing plane.
					var distance = HotspotService.Instance.HaystackManager.Current.InteractionLocators.GetDistanceToTarget(targetEnemy.GameObject);
					TaskManagerAssassin.CreateAnimationTaskHayStackKillInstigator(LogicMain.Player, targetEnemy.GameObject, distance);
					TaskManagerNPC.CreateAnimationTaskHayStackKillTarget(LogicMain.Player, targetEnemy.GameObject, distance);
					CharacterHelper.KillCharacter(targetEnemy, EKillType.AssassinationHaystack);
					_executed = true;
				}


			}
			return _executed;
		}

		/// <summary>
		/// Counts the planes that have the target strictly in front. Exactly one means it stands
		/// outside a single side. Zero (inside or on the planes) or two or more (near a corner
		/// where fronts overlap) reject it. Returns false when no haystack is current.
		/// </summary>
		private static bool TargetPositionIsValid(GameObject _target)
		{
			int countContained = 0;

			if (HotspotService.Instance.HaystackManager.Current != null)
			{
				var targetPos = _target.transform.position;

				foreach (InteractionLocators.Locator locator in HotspotService.Instance.HaystackManager.Current.InteractionLocators.Locators)
				{
					var distance = locator.Plane.GetDistanceToPoint(targetPos);
					if (distance > 0)
					{
						++countContained;
					}
				}
			}

			return countContained == 1;
		}
	}
}
