/*
 * Creates stalking zone entities from scene objects and answers whether an assassin or a point
 * lies inside any zone. Zones cannot be interacted with or left. Every query scans the entity
 * manager's stalking zones in index order.
 */
using System.Collections;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
	public class StalkingZoneManager : HotspotManager<StalkingZone>
	{
		public StalkingZoneManager()
			: base("Stalking Zones")
		{
		}

		/// <summary>
		/// The entity is registered before its pose is set and before it is linked to the object's
		/// wrapper component.
		/// </summary>
		protected override void CreateObject(GameObject _go)
		{
			Vector3 position = _go.transform.position;
			Quaternion rotation = _go.transform.rotation;
			EntityWrapperComponent entityWrapperComponent = _go.AddComponentIfNotExist<EntityWrapperComponent>();
			StalkingZone stalkingZone = global::Assets.Scripts.Mission.Logic.Helpers.CreateEntity<StalkingZone>(EType.StalkingZone);
			LogicMain.EntityManager.RegisterEntity(stalkingZone);
			stalkingZone.Position = position;
			stalkingZone.Rotation = rotation;
			entityWrapperComponent.Entity = stalkingZone;
			stalkingZone.OnActivate();
		}

		protected override bool Interact(AssassinCharacter _assassin, StalkingZone _entity, NavMeshAgent _agent)
		{
			return false;
		}

		public override bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
		{
			return false;
		}

		/// <summary>
		/// Stops at the first zone, by index, that contains the assassin and outputs it. Outputs
		/// null when none does.
		/// </summary>
		public bool IsInsideStalkingZone(AssassinCharacter _assassin, out StalkingZone _stalkingZone)
		{
			bool result = false;
			_stalkingZone = null;
			int entityCount = LogicMain.EntityManager.GetEntityCount(EType.StalkingZone);
			for (int i = 0; !result && i < entityCount; i++)
			{
				StalkingZone entity = LogicMain.EntityManager.GetEntity<StalkingZone>(EType.StalkingZone, i);
				result = entity.StalkingZoneComponent.IsInStalkingZone(_assassin);
				if (result)
				{
					_stalkingZone = entity;
				}
			}
			return result;
		}

		/// <summary>
		/// Convenience overload that discards the matching zone.
		/// </summary>
		public bool IsPositionInStalkingZone(Vector3 _position)
		{
			StalkingZone _stalkingZone = null;
			return IsPositionInStalkingZone(_position, out _stalkingZone);
		}

		public bool IsPositionInStalkingZone(Vector3 _position, out StalkingZone _stalkingZone)
		{
			bool result = false;
			_stalkingZone = null;
			int entityCount = LogicMain.EntityManager.GetEntityCount(EType.StalkingZone);
			for (int i = 0; !result && i < entityCount; i++)
			{
				StalkingZone entity = LogicMain.EntityManager.GetEntity<StalkingZone>(EType.StalkingZone, i);
				result = entity.StalkingZoneComponent.IsPositionInStalkingZone(_position);
				if (result)
				{
					_stalkingZone = entity;
				}
			}
			return result;
		}

		/// <summary>
		/// Lazy iterator: the zones are read only when it is enumerated, once per enumeration. The
		/// test is inclusive and measured from each zone's centre. Example: for radius 3 (squared
		/// 9), a zone at squared distance 8 is returned.
		/// </summary>
		public IEnumerable CollectStalkingZonesInRadius(Vector3 _center, float _radius)
		{
			float sqrRadius = _radius * _radius;
			int count = LogicMain.EntityManager.GetEntityCount(EType.StalkingZone);
			int i = 0;
			while (i < count)
			{
				StalkingZone zone = LogicMain.EntityManager.GetEntity<StalkingZone>(EType.StalkingZone, i);
				float distanceSqr = zone.StalkingZoneComponent.Center.DistanceSquared(_center);
				if (distanceSqr <= sqrRadius)
				{
					yield return zone;
				}
				i++;
			}
		}
	}
}
