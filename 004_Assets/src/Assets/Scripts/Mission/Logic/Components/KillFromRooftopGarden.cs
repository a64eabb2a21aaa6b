/*
 * Rooftop-garden variant of the hideout kill, with the same range rule as the haystack: garden
 * idle animation, and the enemy in front of exactly one locator plane within a maximum plane
 * distance. Executing it first moves the target onto the chosen locator at the height of the
 * garden's Base object. It then starts the paired animations and marks the target dead.
 */
using UnityEngine;

using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{


	public class KillFromRooftopGarden : KillFromHideout
	{
		public KillFromRooftopGarden(IEntity _entity) : base(_entity) { }

		public override int Priority => (int)LogicConstants.ComponentPriorities.KillFromRooftopGarden;

		public override bool IsIdling
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.RooftopGardenIdle;
			}
		}

		public override bool IsExecuting
		{
			get
			{
				return this.TaskManagerAssassin.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.RooftopGardenKillInstigator;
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

				if (enemy != null && HotspotService.Instance.RooftopGardenManager.Current != null)
				{
					distanceOk = HotspotService.Instance.RooftopGardenManager.Current.InteractionLocators.GetDistanceToTarget(enemy.GameObject) <= AnimationController.RooftopGardenTargetDistanceMax;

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

					var garden = HotspotService.Instance.RooftopGardenManager.Current;

					// The locator whose plane is nearest in front of the target. It is null if the
					// target is in front of no plane any more, in which case nothing is killed.
					var loc = garden.InteractionLocators.GetLocatorByPosition(targetEnemy.GameObject.transform.position);
					if (loc == null)
					{
						return false;
					}

					var pos = loc.Position.transform.position;
					// Keeps the locator's horizontal spot but takes the height of the Base object,
					// which was found under the child name Center.
					pos.y = garden.InteractionLocators.Base.transform.position.y;
					targetEnemy.GameObject.transform.position = pos;

					// Measured after the move, so the animations get the distance from the snapped
					// position rather than from where the enemy stood.
					float distance = garden.InteractionLocators.GetDistanceToTarget(targetEnemy.GameObject);
					TaskManagerAssassin.CreateAnimationTaskRooftopGardenKillInstigator(LogicMain.Player, targetEnemy.GameObject, distance, loc);
					TaskManagerNPC.CreateAnimationTaskRooftopGardenKillTarget(LogicMain.Player, targetEnemy.GameObject, distance);

					CharacterHelper.KillCharacter(targetEnemy, EKillType.AssassinationRooftopGarden);

					_executed = true;
				}
			}
			return _executed;
		}

		/// <summary>
		/// Same rule as the haystack check: true only when exactly one plane has the target
		/// strictly in front, and false when no garden is current.
		/// </summary>
		private static bool TargetPositionIsValid(GameObject _target)
		{
			int countContained = 0;

			if (HotspotService.Instance.RooftopGardenManager.Current != null)
			{

				var targetPos = _target.transform.position;

				var locators = HotspotService.Instance.RooftopGardenManager.Current.InteractionLocators.Locators;
				for (int i = 0; i < locators.Count; ++i)
				{
					var distance = locators[i].Plane.GetDistanceToPoint(targetPos);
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
