/*
 * Spawns rooftop garden hideout entities for active mission hotspots and lets the assassin enter
 * them. Each garden's interaction locators are snapped onto the walkable navmesh, and it gets a
 * head icon, a dynamic prefab, clothes and lighting. Exiting, killing and idle detection are
 * passed to the player's rooftop-garden kill component and animation state.
 */
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
	public class RooftopGardenManager : HideoutManager<RooftopGarden>
	{
		public RooftopGardenManager()
			: base("Roof Gardens")
		{
		}

		protected override bool Interact(AssassinCharacter _assassin, RooftopGarden _entity, NavMeshAgent _agent)
		{
			bool result = false;
			// Entry is refused while any hideout is occupied, when interaction is not allowed, or
			// when no agent is given.
			if (m_currentHideout == EntityId.InvalidId && _assassin.AssassinInteraction.CanInteractWithInteractableObject(_entity.Id) && _agent != null)
			{
				result = ParcourHelper.TryEnterHideout(_assassin, _entity, _agent);
			}
			return result;
		}

		protected override void CreateObject(GameObject _go)
		{
			MissionHotspots component = MissionManager.Instance.MissionMain.GetComponent<MissionHotspots>();
			if (component.HotspotIsActive(_go))
			{
				Vector3 position = _go.transform.position;
				Quaternion rotation = _go.transform.rotation;
				EntityWrapperComponent entityWrapperComponent = _go.AddComponentIfNotExist<EntityWrapperComponent>();
				RooftopGarden rooftopGarden = global::Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<RooftopGarden>(Singleton<InteractableObjectData>.Instance.GetDefinitionByName("RooftopGarden"), entityWrapperComponent);
				rooftopGarden.Position = position;
				rooftopGarden.Rotation = rotation;
				rooftopGarden.OnActivate();
				// Each locator is moved to the nearest walkable point within 2 units. If there is
				// none, the locator is deactivated.
				NavMeshHit _hit;
				foreach (Locator locator in rooftopGarden.InteractionLocators.Locators)
				{
					if (NavMesh.SamplePosition(locator.Position.transform.position, out _hit, 2f, NavMeshLayers.WalkableLayerMaskPreset))
					{
						// The step's world position is captured before Position moves and written
						// back afterwards, so the step stays where it was placed. Without a step
						// the snapped point is used.
						Vector3 stepPosition = locator.Step != null ? locator.Step.transform.position : _hit.position;
						locator.Position.transform.position = _hit.position;
						if (locator.Step != null)
							locator.Step.transform.position = stepPosition;
					}
					else
					{
						locator.Position.SetActive(false);
					}
				}
				ApproachEntityIcon approachEntityIcon = new ApproachEntityIcon();
				rooftopGarden.HeadIcon.IconAttachment = approachEntityIcon;
				// The icon floats 2 units above the garden.
				approachEntityIcon.Offset3D = new Vector3(0f, 2f, 0f);
				approachEntityIcon.SetIcon(IconMaterial.InteractHaystack, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.ApproachIcon);
				approachEntityIcon.SetInteractable(true, InteractAction);
				GameObject gameObject = CreatePrefabIfNotExists(_go, Singleton<GlobalGameIDs>.Instance.m_envInRoofGardenDynamic);
				rooftopGarden.RooftopGardenClothes.Initialize(gameObject);
				rooftopGarden.Highlight.RescanGameObjects();
				Rendering.ConfigureLightProbes(gameObject, null);
			}
		}

		protected override bool OnExitHideout(AssassinCharacter _assassin, Vector3 _destination)
		{
			// The kill component is told before the assassin leaves the garden.
			LogicMain.PlayerEntity.KillFromRooftopGarden.OnExitHideout();
			return _assassin.ExitRooftopGarden(_destination);
		}

		protected override bool OnKill(EntityId _id)
		{
			return LogicMain.PlayerEntity.KillFromRooftopGarden.OnKill(_id);
		}

		protected override bool IsIdlingInHideout()
		{
			return LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.RooftopGardenIdle;
		}
	}
}
