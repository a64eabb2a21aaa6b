/*
 * Lays out a center zone and a ring of zones around a skill area, tests them against the navmesh,
 * and hands them out to NPCs. FindZones must run first: it fills Zones, moves AreaCenter to the
 * grounded center, and builds the symmetric ZoneConnections matrix. FindClosestZoneIdx and
 * FindRandomZoneIdx pick only free, reachable zones and mark the chosen one as not free, so
 * repeated calls hand out different zones. The static Dummy hit, path and ray objects are shared
 * scratch space that every call overwrites.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Utils.Extensions;
using UnityEngine;
using System;

namespace Assets.Scripts.Mission.Logic
{
	public static class SkillAreaHelper
	{
		/// <summary>
		/// Padding added to a zone's radius when spacing the ring and when testing whether a
		/// partial path ends inside a zone.
		/// </summary>
		public const float ExtraWidth = 0.3f;

		public class AffectedNpc : IComparable<AffectedNpc>
		{
			public AffectedNpc(NpcCharacter _npc, float _distance)
			{
				Npc = _npc;
				Distance = _distance;
			}
			public NpcCharacter Npc { get; private set; }
			public float Distance { get; private set; }

			/// <summary>
			/// Sorts ascending by Distance, so the nearest NPC comes first.
			/// </summary>
			public int CompareTo(AffectedNpc _other)
			{
				return Distance.CompareTo(_other.Distance);
			}
		}

		public interface IAreaInstance
		{
			BBList<AffectedNpc> AffectedCharacters { get; set; }
			BBList<Zone> Zones { get; set; }
			bool[,] ZoneConnections { get; set; }
			Vector3 AreaCenter { get; set; }
		}

		public class Zone
		{
			public Zone(Vector3 _position, float _radius)
			{
				Vector3 startPos = _position;
				startPos.y += 1.5f;
				DummyRay.origin = startPos;
				DummyRay.direction = Vector3.down;
				RaycastHit[] hits = Physics.RaycastAll(DummyRay, 10, (int)Layers.StaticCollidersLayersMaskPreset);
				float totalDistY = float.MaxValue;
				for (int i = 0; i < hits.Length; i++)
				{
					float distY = (startPos.y - hits[i].point.y);
					if (distY < totalDistY)
					{
						totalDistY = distY;
					}
				}
				Position = _position;
				Radius = _radius;
				// A zone starts free and unblocked. SetZoneBlocked decides IsBlocked, and claiming
				// a zone clears IsFree.
				IsFree = true;
				IsBlocked = false;
			}

			public Vector3 Position { get; set; }

			public float Radius { get; set; }

			public bool IsFree { get; set; }

			public bool IsBlocked { get; set; }
		}

		public static NavMeshHit DummyHit;
		public static RaycastHit DummyRayHit;
		public static readonly int WalkableMask = NavMeshLayers.WalkableLayerMaskPreset;
		public static readonly NavMeshPath DummyPath = new NavMeshPath();
		private static Ray DummyRay = new Ray();

		/// <summary>
		/// Places the center zone as index 0, then _zoneCount-1 ring zones 2*theta apart, which
		/// covers the full circle. Example with _zoneCount 7 and _zoneRadius 1: theta is 30°, ring
		/// zones sit every 60°, D is 1.3/tan 30° ≈ 2.25, and the center radius is about 0.65.
		/// </summary>
		public static void FindZones(this IAreaInstance _instance, int _zoneCount, float _zoneRadius)
		{
			// Calculating zones
			float optimizeRadius = _zoneRadius + ExtraWidth;
			float theta = Mathf.PI / (_zoneCount - 1);
			float deltaTheta = 2 * theta;
			float D = optimizeRadius / Mathf.Tan(theta);
			float centerRadius = D - optimizeRadius - ExtraWidth;
			_instance.Zones = new BBList<Zone>();
			Zone zone = new Zone(_instance.AreaCenter, centerRadius);
			DropZoneToGround(zone);
			SetZoneBlocked(zone);
			_instance.Zones.Add(zone);
			// The ring is measured from the grounded center, so ring zones start at the center's
			// ground height.
			_instance.AreaCenter = zone.Position;
			float angle = 0f;
			for (int i = 0; i < _zoneCount - 1; i++)
			{
				// Angle 0 points along +z, and angles increase toward +x.
				Vector3 pos = _instance.AreaCenter + new Vector3(D * Mathf.Sin(angle), 0, D * Mathf.Cos(angle));
				zone = new Zone(pos, _zoneRadius);
				DropZoneToGround(zone);
				SetZoneBlocked(zone);
				_instance.Zones.Add(zone);
				angle += deltaTheta;
			}

			// Find connections between zones
			_instance.ZoneConnections = new bool[_zoneCount, _zoneCount];
			for (int i = 0; i < _zoneCount; ++i)
			{
				for (int j = 0; j < _zoneCount; ++j)
				{
					_instance.ZoneConnections[i, j] = false;
				}
			}
			// Links the center to each ring zone and each ring zone to the next one. The two calls
			// after the loop link the center to the last zone and close the ring from the last
			// zone back to zone 1. A link is made only between unblocked zones.
			for (int i = 1; i < _zoneCount - 1; ++i)
			{
				_instance.SetZonesConnected(0, i);
				_instance.SetZonesConnected(i, i + 1);
			}
			_instance.SetZonesConnected(0, _zoneCount - 1);
			_instance.SetZonesConnected(1, _zoneCount - 1);

		}

		/// <summary>
		/// Straight-line distance can never exceed path length, so a zone already farther in a
		/// straight line than the best squared path length is skipped before the costly path
		/// calculation. Returns -1 when no free, unblocked zone has a path.
		/// </summary>
		public static int FindClosestZoneIdx(this IAreaInstance _instance, Vector3 _characterPosition)
		{
			int closest = -1;
			float minDist = float.MaxValue;
			for (int i = 0; i < _instance.Zones.Count; ++i)
			{
				if (!_instance.CanReachZone(i, -1))
				{
					continue;
				}
				Zone zone = _instance.Zones[i];
				if (zone.Position.DistanceSquared(_characterPosition) >= minDist)
				{
					continue;
				}
				if (!NavMesh.CalculatePath(_characterPosition, zone.Position, WalkableMask, DummyPath))
				{
					continue;
				}
				float pathDist = DummyPath.CalculateLength();
				// Squared so it can be compared with minDist, which holds squared values.
				pathDist *= pathDist;
				if (pathDist >= minDist)
				{
					continue;
				}
				minDist = pathDist;
				closest = i;
			}
			if (closest >= 0)
			{
				_instance.Zones[closest].IsFree = false;
			}
			return closest;
		}

		public static int FindRandomZoneIdx(this IAreaInstance _instance)
		{
			return FindRandomZoneIdx(_instance, 0, _instance.Zones.Count - 1, -1);
		}

		/// <summary>
		/// Two passes over the inclusive range: the first counts reachable zones, the second
		/// returns the selected one counting from 0 and claims it. With _curIdx of 0 or more, only
		/// zones connected to that zone count.
		/// </summary>
		public static int FindRandomZoneIdx(this IAreaInstance _instance, int _min, int _max, int _curIdx)
		{
			int reachableCount = 0;
			for (int i = _min; i <= _max; ++i)
			{
				if (!_instance.CanReachZone(i, _curIdx))
				{
					continue;
				}
				reachableCount++;
			}

			if (reachableCount == 0)
			{
				return -1;
			}
			int selectedIndex = LogicMain.Random.Rand(0, reachableCount);
			reachableCount = 0;
			for (int i = _min; i <= _max; ++i)
			{
				if (!_instance.CanReachZone(i, _curIdx))
				{
					continue;
				}
				if (reachableCount == selectedIndex)
				{
					_instance.Zones[i].IsFree = false;
					return i;
				}
				reachableCount++;
			}
			return -1;
		}

		public static bool CouldPotentiallyReachArea(this IAreaInstance _instance, NpcCharacter _char)
		{
			int layerMask = _char.GetAutoPassableNavMeshLayerMask();
			// The center is then sampled within 10 units, using the area mask of the point just
			// found under the NPC.
			if (!NavMesh.SamplePosition(_char.Position, out DummyHit, 0.5f, layerMask))
			{
				return false;
			}
			Vector3 center = _instance.AreaCenter;
			if (!NavMesh.SamplePosition(center, out DummyHit, 10f, DummyHit.mask))
			{
				return false;
			}
			center = DummyHit.position;
			NavMesh.CalculatePath(_char.Position, center, layerMask, DummyPath);
			if (DummyPath.status == NavMeshPathStatus.PathInvalid)
			{
				return false;
			}
			// A complete path succeeds at once. A partial path still succeeds if its last corner
			// lies within radius + ExtraWidth of any unblocked zone, which is 1.3 units for radius
			// 1.
			if (DummyPath.status == NavMeshPathStatus.PathComplete)
			{
				return true;
			}
			if (DummyPath.corners.Length == 0)
			{
				return false;
			}
			Vector3 lastCorner = DummyPath.corners[DummyPath.corners.Length - 1];
			for (int i = 0; i < _instance.Zones.Count; ++i)
			{
				Zone zone = _instance.Zones[i];
				if (zone.IsBlocked)
				{
					continue;
				}
				float rad = zone.Radius + ExtraWidth;
				rad *= rad;
				if (zone.Position.DistanceSquared(lastCorner) <= rad)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A claimed zone is never reachable. With no current zone, only blocking matters;
		/// otherwise the connection matrix decides, and it holds true only for pairs of unblocked
		/// zones.
		/// </summary>
		public static bool CanReachZone(this IAreaInstance _instance, int _testIdx, int _curIdx)
		{
			if (!_instance.Zones[_testIdx].IsFree)
			{
				return false;
			}
			if (_curIdx < 0)
			{
				return !_instance.Zones[_testIdx].IsBlocked;
			}
			return _instance.ZoneConnections[_curIdx, _testIdx];
		}

		/// <summary>
		/// Casts from 3 units above down to 15 below and moves the zone to the static hit nearest
		/// its own height, above or below. If nothing is hit, the zone stays where it is.
		/// </summary>
		private static void DropZoneToGround(Zone _zone)
		{
			Vector3 startPos = _zone.Position;
			startPos.y += 3f;
			DummyRay.origin = startPos;
			DummyRay.direction = Vector3.down;
			RaycastHit[] hits = Physics.RaycastAll(DummyRay, 18, (int)Layers.StaticCollidersLayersMaskPreset);
			float totalDistY = float.MaxValue;
			Vector3 center = _zone.Position;
			for (int i = 0; i < hits.Length; i++)
			{
				float distY = Mathf.Abs(_zone.Position.y - hits[i].point.y);
				if (distY < totalDistY)
				{
					totalDistY = distY;
					center = hits[i].point;
				}
			}
			_zone.Position = center;
		}

		private static void SetZoneBlocked(Zone _zone)
		{
			// A zone stays blocked unless walkable navmesh lies within 2 units horizontally right
			// under it and an edge is found. Only then is it blocked when the nearest navmesh edge
			// is closer horizontally than its radius.
			_zone.IsBlocked = true;
			if (!NavMesh.SamplePosition(_zone.Position, out DummyHit, 2f, WalkableMask))
			{
				return;
			}
			// The height is set from the navmesh sample first. The next test then compares only x
			// and z, allowing an offset of up to 0.01 units.
			_zone.Position = new Vector3(_zone.Position.x, DummyHit.position.y, _zone.Position.z);
			if (DummyHit.position.DistanceXZSquared(_zone.Position) > 0.0001f)
			{
				return;
			}
			if (!NavMesh.FindClosestEdge(_zone.Position, out DummyHit, WalkableMask))
			{
				return;
			}
			_zone.IsBlocked = DummyHit.position.DistanceXZSquared(_zone.Position) < _zone.Radius * _zone.Radius;
		}

		private static void SetZonesConnected(this IAreaInstance _instance, int _z1, int _z2)
		{
			if (_instance.Zones[_z1].IsBlocked || _instance.Zones[_z2].IsBlocked)
			{
				return;
			}
			// A true result from SafeRaycast between the two zone positions leaves them
			// unconnected. Otherwise both directions are set, so the matrix stays symmetric.
			if (NavigationHelper.SafeRaycast(_instance.Zones[_z1].Position, _instance.Zones[_z2].Position, ref DummyHit, WalkableMask))
			{
				return;
			}
			_instance.ZoneConnections[_z1, _z2] = true;
			_instance.ZoneConnections[_z2, _z1] = true;
		}
	}
}
