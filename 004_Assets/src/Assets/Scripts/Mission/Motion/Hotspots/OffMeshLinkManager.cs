/*
 * Keeps the scene's navmesh off-mesh links in a spatial octree and decides which ones are active.
 * Initialize sizes the octree from the scene collider bounds and indexes every OffMeshLink through
 * CreateObject. It then fixes the tree, disables drops higher than the no-damage fall height, and
 * blocks links whose ends sit next to pigeonries or interactible mission objects. Blocking is
 * reference-counted per link in m_blockedOffMeshLinks, and each block carries an earliest reuse
 * time and a direction. Entities for links are created lazily in GetEntity and cached until Reset,
 * which unregisters them and rebuilds everything.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Helpers;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
	public class OffMeshLinkManager : HotspotManager<OffMeshLinkEntity>
	{
		/// <summary>
		/// Octree record for one end of a link, so a bidirectional link has two records sharing the
		/// same OffMeshLink.
		/// </summary>
		public class OffMeshLinkOctreeEntry : IOctreeDynamicEntity
		{
			public GameObject Link { get; private set; }

			public OffMeshLink OffMeshLink { get; private set; }

			public Vector3 Center { get; private set; }

			public float Radius { get; private set; }

			public OctreeDynamic CurrentCell { get; set; }

			public OffMeshLinkOctreeEntry(GameObject _link, OffMeshLink _offMeshLink, Bounds _bounds)
			{
				Link = _link;
				OffMeshLink = _offMeshLink;
				Center = _bounds.center;
				// Ends are indexed with zero-size bounds, so the extents magnitude is 0 and the
				// radius is clamped to 0.1 to keep it nonzero.
				Radius = Math.Max(_bounds.extents.magnitude, 0.1f);
			}
		}

		/// <summary>
		/// Blocking state of one link: how many blockers hold it, when it may next be used, and
		/// which traversal direction the latest block applies to.
		/// </summary>
		public class OffMeshLinkBlockedEntry
		{
			public float MinUseTime;
			public bool IsReversed;
			public int BlockCount;
		}

		private float m_maxJumpHeight;

		private readonly BBDictionary<GameObject, OffMeshLinkEntity> m_EntityCache = new BBDictionary<GameObject, OffMeshLinkEntity>();

		private readonly BBDictionary<OffMeshLink, OffMeshLinkBlockedEntry> m_blockedOffMeshLinks = new BBDictionary<OffMeshLink, OffMeshLinkBlockedEntry>();

		private OctreeDynamic m_OffMeshLinkIndex;

		private readonly BBList<IOctreeDynamicEntity> m_queryBuffer = new BBList<IOctreeDynamicEntity>();

		private readonly BBList<OffMeshLinkOctreeEntry> m_linkQueryBuffer = new BBList<OffMeshLinkOctreeEntry>();

		public OffMeshLinkManager()
			: base(string.Empty)
		{
		}

		public override void Initialize()
		{
			Profiling.Start("Constructing Index");
			Bounds sceneCollidersBounds = SceneTools.GetSceneCollidersBounds();
			// The cube edge is the bounds diagonal plus 5, so every collider fits regardless of
			// orientation.
			m_OffMeshLinkIndex = new OctreeDynamic(sceneCollidersBounds.size.magnitude + 5f, 1f, 5, sceneCollidersBounds.center);
			Profiling.Stop();
			Profiling.Start("Index OffMeshLinks");
			OffMeshLink[] offMeshLinks = (OffMeshLink[])UnityEngine.Object.FindObjectsOfType(typeof(OffMeshLink));
			for (int i = 0; i < offMeshLinks.Length; i++)
			{
				CreateObject(offMeshLinks[i].gameObject);
			}
			Profiling.Stop();
			Profiling.Start("Fixate");
			// All links are added before Fixate is called.
			m_OffMeshLinkIndex.Fixate();
			Profiling.Stop();
			// This runs before the obstacle pass because it sets every link's activated flag from
			// height alone and would otherwise switch the obstacle blocks back on.
			SetMaxJumpDownHeight(ParcourHelper.Acrobatics.JumpMaxFallHeightNoDamage);
			DeactivateLinksAroundDynamicObstacles();
		}

		/// <summary>
		/// Clears the block table before Initialize, so only the obstacle blocks that Initialize
		/// re-applies survive a reset.
		/// </summary>
		public void Reset()
		{
			foreach (KeyValuePair<GameObject, OffMeshLinkEntity> item in m_EntityCache)
			{
				LogicMain.EntityManager.UnregisterEntity(item.Value);
			}
			m_EntityCache.Clear();
			m_blockedOffMeshLinks.Clear();
			Initialize();
		}

		/// <summary>
		/// Reapplies the height rule to every indexed entry and ignores existing blocks. A
		/// bidirectional link is visited once per end.
		/// </summary>
		public void SetMaxJumpDownHeight(float maxHeight)
		{
			m_maxJumpHeight = maxHeight;
			BBList<IOctreeDynamicEntity> bBList = new BBList<IOctreeDynamicEntity>();
			m_OffMeshLinkIndex.GetObjects(bBList);
			foreach (IOctreeDynamicEntity item in bBList)
			{
				OffMeshLinkOctreeEntry offMeshLinkOctreeEntry = item as OffMeshLinkOctreeEntry;
				OffMeshLink offMeshLink = offMeshLinkOctreeEntry.OffMeshLink;
				offMeshLink.activated = ShouldBeActivated(offMeshLink);
			}
		}

		/// <summary>
		/// Expects each link to carry an OffMeshLinkMeta. Example: with start y 5, end y 2 and max
		/// 4, the drop is 3 and the link stays on; with max 2 it goes off. Upward links give a
		/// negative drop and stay on.
		/// </summary>
		private bool ShouldBeActivated(OffMeshLink _link)
		{
			OffMeshLinkMeta component = _link.GetComponent<OffMeshLinkMeta>();
			switch (component.Type)
			{
			case eLinkType.JumpDown:
			case eLinkType.DropAsset:
			{
				float drop = _link.startTransform.position.y - _link.endTransform.position.y;
				return drop <= m_maxJumpHeight;
			}
			default:
				return true;
			}
		}

		private void DeactivateLinksAroundDynamicObstacles()
		{
			EntityManager entityManager = LogicMain.EntityManager;
			// Housekeeping is run before the entity counts are read.
			entityManager.DoHouseKeeping();
			EType[] obstacleTypes = new EType[2]
			{
				EType.Pigeonry,
				EType.InteractibleMissionObject
			};
			foreach (EType type in obstacleTypes)
			{
				int entityCount = entityManager.GetEntityCount(type);
				for (int j = 0; j < entityCount; j++)
				{
					GameEntity entity = entityManager.GetEntity<GameEntity>(type, j);
					DeactivateLinksAroundDynamicObstacle(entity);
				}
			}
		}

		/// <summary>
		/// Pigeonries use their NavMeshObstacle radius plus 0.5 and its height; interactible
		/// mission objects use fixed sizes. Other types are ignored.
		/// </summary>
		public void DeactivateLinksAroundDynamicObstacle(GameEntity _entity)
		{
			float radius = 1f;
			float height = 1f;
			switch (_entity.Type)
			{
			case EType.Pigeonry:
			{
				NavMeshObstacle component = _entity.GameObject.GetComponent<NavMeshObstacle>();
				radius = component.radius + 0.5f;
				height = component.height;
				break;
			}
			case EType.InteractibleMissionObject:
				radius = 0.7f;
				height = 1f;
				break;
			default:
				return;
			}
			Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_linkQueryBuffer);
			// The search radius is at least 2. Example: 0.7 and 1 give 2; a pigeonry with radius
			// 1.5 (2 after padding) and height 3 gives 3.
			float queryRadius = Mathf.Max(Mathf.Max(radius, height), 2f);
			FindOffMeshLinks(_entity.Position, queryRadius, m_linkQueryBuffer);
			// Sorting puts both octree entries of a bidirectional link next to each other, so the
			// previousLink check blocks the link only once and its BlockCount rises by one.
			m_linkQueryBuffer.Sort((OffMeshLinkOctreeEntry _a, OffMeshLinkOctreeEntry _b) => _a.OffMeshLink.GetHashCode().CompareTo(_b.OffMeshLink.GetHashCode()));
			OffMeshLink previousLink = null;
			for (int j = 0; j < m_linkQueryBuffer.Count; j++)
			{
				OffMeshLink link = m_linkQueryBuffer[j].OffMeshLink;
				if (!(previousLink == link) && (IsInside(link.startTransform.position, _entity.Position, radius, height) || IsInside(link.endTransform.position, _entity.Position, radius, height)))
				{
					BlockOffMeshLink(link);
				}
				previousLink = link;
			}
		}

		/// <summary>
		/// True when the entity lies within the horizontal radius and its y falls between the
		/// endpoint's y minus 2 and y plus height. Example: for endpoint y 10 and height 1, that
		/// range is 8 to 11.
		/// </summary>
		private static bool IsInside(Vector3 _position, Vector3 _object, float _radius, float _height)
		{
			if (_object.y < _position.y - 2f || _position.y + _height < _object.y)
			{
				return false;
			}
			return _position.DistanceXZSquared(_object) <= _radius * _radius;
		}

		public override bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
		{
			return false;
		}

		/// <summary>
		/// Objects without an OffMeshLink return null and are not cached. Otherwise the entity is
		/// created, registered and activated on first request.
		/// </summary>
		public override OffMeshLinkEntity GetEntity(GameObject _gameObject)
		{
			OffMeshLinkEntity value;
			if (!m_EntityCache.TryGetValue(_gameObject, out value))
			{
				OffMeshLink component = _gameObject.GetComponent<OffMeshLink>();
				if (component == null)
				{
					return null;
				}
				m_EntityCache[_gameObject] = value = new OffMeshLinkEntity(component);
				LogicMain.EntityManager.RegisterEntity(value);
				value.OnActivate();
			}
			return value;
		}

		protected override void CreateObject(GameObject _go)
		{
			Profiling.Start("CreateObject");
			OffMeshLink component = _go.GetComponent<OffMeshLink>();
			// The link must have a component and a start transform. If not, the object is renamed
			// and not indexed.
			if (Assets.Scripts.Engine.Helpers.Verify(component != null && component.startTransform != null, "GameObject {0} at {1} marked as offmesh link, but no component assigned - renamed to \"MeshLink BROKEN\"", _go, _go.transform.position))
			{
				Bounds bounds = new Bounds(component.startTransform.position, Vector3.zero);
				m_OffMeshLinkIndex.Add(new OffMeshLinkOctreeEntry(_go, component, bounds));
				// The end is indexed too, so spatial queries near either end find a two-way link.
				if (component.biDirectional)
				{
					bounds = new Bounds(component.endTransform.position, Vector3.zero);
					m_OffMeshLinkIndex.Add(new OffMeshLinkOctreeEntry(_go, component, bounds));
				}
				component.activated = true;
				component.UpdatePositions();
			}
			else
			{
				_go.name = "MeshLink BROKEN";
			}
			Profiling.Stop();
		}

		protected override bool Interact(AssassinCharacter _assassin, OffMeshLinkEntity _entity, NavMeshAgent _agent)
		{
			NavMeshAgent navMeshAgent = _assassin.UnityComponentCache.NavMeshAgent;
			NavMeshPath navMeshPath = new NavMeshPath();
			// The approach only starts if the assassin's own agent has a complete navmesh path to
			// the link start; a partial path refuses.
			if (NavMesh.CalculatePath(navMeshAgent.transform.position, _entity.StartPosition, navMeshAgent.areaMask, navMeshPath) && navMeshPath.status == NavMeshPathStatus.PathComplete)
			{
				return _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(_entity.Id, EInteractionReason.OffMeshLink, _entity.StartLocator, true);
			}
			return false;
		}

		/// <summary>
		/// Appends to _links without clearing it, so callers clear it first. The result can hold
		/// two entries for one bidirectional link. This reuses the shared m_queryBuffer.
		/// </summary>
		public void FindOffMeshLinks(Vector3 _position, float _radius, BBList<OffMeshLinkOctreeEntry> _links)
		{
			Profiling.Start("OffMeshLinkManager::FindOffMeshLinks");
			Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_queryBuffer);
			m_OffMeshLinkIndex.GetObjects(m_queryBuffer, _position, _radius);
			for (int i = 0; i < m_queryBuffer.Count; i++)
			{
				IOctreeDynamicEntity octreeDynamicEntity = m_queryBuffer[i];
				_links.Add((OffMeshLinkOctreeEntry)octreeDynamicEntity);
			}
			Profiling.Stop();
		}

		/// <summary>
		/// Each call adds one hold that a matching UnblockOffMeshLink must release. The default
		/// duration keeps the link unusable indefinitely.
		/// </summary>
		public void BlockOffMeshLink(OffMeshLink _link, bool _isReversed = false, float _duration = float.MaxValue)
		{
			_link.activated = false;
			OffMeshLinkBlockedEntry value;
			m_blockedOffMeshLinks.TryGetValue(_link, out value);
			if (value == null)
			{
				value = new OffMeshLinkBlockedEntry();
				m_blockedOffMeshLinks.Add(_link, value);
			}
			value.BlockCount++;
			float blockEndTime = LogicMain.CurrentTime + _duration;
			// The latest end time wins, and direction follows it. Example: a block at t=10 for 5
			// sets 15; a block at t=12 for 1 gives 13 and keeps 15 and the old direction, with a
			// count of 2.
			if (value.MinUseTime < blockEndTime)
			{
				value.MinUseTime = blockEndTime;
				value.IsReversed = _isReversed;
			}
		}

		/// <summary>
		/// Returns true once no holds remain, and restores activation from the height rule. Returns
		/// false while other blockers still hold the link.
		/// </summary>
		public bool UnblockOffMeshLink(OffMeshLink _link)
		{
			OffMeshLinkBlockedEntry value;
			m_blockedOffMeshLinks.TryGetValue(_link, out value);
			if (value == null || value.BlockCount == 0)
			{
				_link.activated = ShouldBeActivated(_link);
				return true;
			}
			value.BlockCount--;
			if (value.BlockCount == 0)
			{
				m_blockedOffMeshLinks.Remove(_link);
				_link.activated = ShouldBeActivated(_link);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A block recorded for the other direction counts as blocked whatever the time. A
		/// same-direction block lasts until MinUseTime, even though the entry stays until it is
		/// unblocked.
		/// </summary>
		public bool IsOffMeshLinkBlocked(OffMeshLink _link, bool _isReversed = false)
		{
			OffMeshLinkBlockedEntry value;
			m_blockedOffMeshLinks.TryGetValue(_link, out value);
			if (value == null)
			{
				return false;
			}
			if (value.IsReversed != _isReversed)
			{
				return true;
			}
			float currentTime = LogicMain.CurrentTime;
			if (currentTime < value.MinUseTime)
			{
				return true;
			}
			return false;
		}
	}
}
