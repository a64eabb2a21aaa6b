/*
 * Builds a set of approach points around an interactable object from its child objects, and
 * answers distance and path queries against them. On activation it looks up the Center, Middle and
 * Rest children. It then turns each child of the Locators root into a Locator, whose step point,
 * facing and bounding plane come from that child's first child and the Middle object. Last, it
 * gives each locator a sideways offset limit taken from where the other steps lie. The kill
 * components use the distance queries to test whether an enemy stands in range outside a hideout,
 * and the choose methods pick an enabled locator reachable on the NavMesh.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Motion;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using SolraDor;
using SharedBaseLib.Core;
using System.Collections.ObjectModel;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class InteractionLocators : Component, IIconPositionCarrier
	{
		#region Private Variables

		/// <summary>
		/// Filled only by InitializeLocators, which appends to it; until OnActivate runs, every
		/// query below sees an empty list.
		/// </summary>
		private readonly BBList<Locator> m_Locators = new BBList<Locator>();
		/// <summary>
		/// Read-only wrapper over m_Locators handed out through Locators, so callers see entries
		/// added later on activation but cannot add or remove any.
		/// </summary>
		private readonly ReadOnlyCollection<Locator> m_LocatorsAccess;

		/// <summary>
		/// Name of the child whose children become locators; it is read each time
		/// InitializeLocators runs.
		/// </summary>
		public static string LocatorRootName = "Locators";

		private GameObject m_Base;
		private GameObject m_Center;
		private GameObject m_Rest;

		#endregion

		#region Public Classes

		/// <summary>
		/// One approach point: Position is where the character stands, Step is the point it steps
		/// toward, and Plane passes through Step facing away from the object's center.
		/// </summary>
		public class Locator
		{
			#region Private Methods

			/// <summary>
			/// Orientation is the flat direction from Position to Step. Plane passes through Step
			/// with a flat normal pointing from the center to Step, so GetDistanceToPoint is
			/// positive only beyond Step. Example: center (0,0,0) and step (2,0,0) give normal
			/// (1,0,0), and a point at (5,0,1) lies 3 in front. With no Step both keep their
			/// defaults; with no center the plane keeps a zero normal, which measures every point
			/// as 0 away and so never counts as in front.
			/// </summary>
			public Locator(GameObject _position, GameObject _step, GameObject _center)
			{
				Position = _position;
				Step = _step;

				if (Step != null)
				{
					Vector3 orient = Step.transform.position - Position.transform.position;
					// Zeroing the height keeps the facing a pure turn around the vertical axis,
					// even when Step sits higher or lower than Position.
					orient.y = 0;
					orient.Normalize();

					Orientation = Quaternion.LookRotation(orient);

					if (_center != null)
					{
						Vector3 normal = Vector3.up;
						normal = Step.transform.position - _center.transform.position;

						normal.y = 0;
						normal.Normalize();

						Plane = new Plane(normal, Step.transform.position);
					}
				}
			}

			#endregion

			#region Public Getter and Setter Properties

			/// <summary>
			/// Reflects activeSelf of the Position object only, so a locator under an inactive
			/// parent still counts as enabled; false when Position is null.
			/// </summary>
			public bool Enabled
			{
				get
				{
					bool result = false;
					if (Position != null)
					{
						result = Position.activeSelf;
					}
					return result;
				}
			}

			public GameObject Position { get; private set; }

			public GameObject Step { get; private set; }

			public Quaternion Orientation { get; private set; }

			public Plane Plane { get; private set; }

			/// <summary>
			/// Set by InitializeLocators as the nearer of the two sideways extents to neighbouring
			/// steps.
			/// </summary>
			public float MaxOffset { get; internal set; }

			#endregion
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Straight-line distance from the target to the nearest locator Position, ignoring the
		/// planes. A distance of exactly zero is skipped, and with no locators the result stays
		/// float.MaxValue.
		/// </summary>
		public float GetSimpleDistanceToTarget(GameObject _target)
		{
			float smallestDistance = float.MaxValue;
			Vector3 targetPos = _target.transform.position;

			for (int i = 0; i < m_Locators.Count; ++i)
			{
				float distance = (targetPos - m_Locators[i].Position.transform.position).magnitude;
				if (distance > 0)
				{
					smallestDistance = Mathf.Min(smallestDistance, distance);
				}
			}

			return smallestDistance;
		}

		/// <summary>
		/// Returns the locator that GetDistanceToTarget picks, or null when the point lies in front
		/// of no locator plane.
		/// </summary>
		public Locator GetLocatorByPosition(Vector3 _pos)
		{
			Locator resultLocator = null;
			GetDistanceToTarget(_pos, out resultLocator);
			return resultLocator;
		}
	
		public float GetDistanceToTarget(GameObject _target)
		{
			Locator discardLocator = null;
			return GetDistanceToTarget(_target, out discardLocator);
		}

		public float GetDistanceToTarget(GameObject _target, out Locator _locator)
		{
			return GetDistanceToTarget(_target.transform.position, out _locator);
		}

		/// <summary>
		/// Distance to the nearest plane that has the point strictly in front of it. A point behind
		/// or on every plane gives float.MaxValue and a null locator, which fails any range check
		/// made against the result. Example: in front of two planes at 1.5 and 4, it returns 1.5
		/// and the first of those locators.
		/// </summary>
		public float GetDistanceToTarget(Vector3 _pos, out Locator _locator)
		{
			float smallestDistance = float.MaxValue;
			_locator = null;

			for (int i = 0; i < m_Locators.Count; ++i)
			{
				float distance = m_Locators[i].Plane.GetDistanceToPoint(_pos);
				if (distance > 0)
				{
					if (distance < smallestDistance)
					{
						smallestDistance = distance;
						_locator = m_Locators[i];
					}
				}
			}
			return smallestDistance;
		}

		/// <summary>
		/// Each activation appends a fresh set of locators built from the current child objects.
		/// </summary>
		public override void OnActivate()
		{
			InitializeLocators();
		}
		/// <summary>
		/// Attention: can return false even if a non-path-locator is possible.
		/// </summary>
		public bool ChooseClosestLocator(Vector3 _position, int _layerMask, out Locator _locator, out NavMeshPath _path)
		{
			// Candidates are tried nearest first by straight-line distance to their Position. The
			// first enabled one with a complete NavMesh path wins, and _path then holds that
			// route.
			var closestLocatorsOrderedByClosest = Locators.OrderBy(loc => Vector3.Distance(loc.Position.transform.position, _position), (float d1, float d2) => d1.CompareTo(d2));

			// The same path object is refilled by every CalculatePath call in the loop.
			_path = new NavMeshPath();

			for (int i = 0; i < closestLocatorsOrderedByClosest.Count; ++i)
			{
				if (!closestLocatorsOrderedByClosest[i].Enabled)
					continue;

				if (!NavMesh.CalculatePath(_position, closestLocatorsOrderedByClosest[i].Position.transform.position, _layerMask, _path))
					continue;

				// CalculatePath can report success for a partial path that stops short of the
				// locator, so only complete paths are accepted.
				if (_path.status != NavMeshPathStatus.PathComplete)
					continue;

				_locator = closestLocatorsOrderedByClosest[i];
				return true;
			}

			_locator = null;
			return false;
		}

		/// <param name="_position">The new position the assassin will move to</param>
		/// <param name="_assassin">THe position of the assassin, directly used for the draw-/dragToHideout check</param>
		public bool ChooseClosestLocatorTryDirect(Vector3 _position, int _layerMask, Vector3 _assassin, out Locator _locator, out NavMeshPath _path)
		{
			var closestLocatorsOrderedByClosest = Locators.OrderBy(loc => Vector3.Distance(loc.Position.transform.position, _position), (float d1, float d2) => d1.CompareTo(d2));

			_path = new NavMeshPath();

			// Nearest reachable locator, used when none can be reached directly.
			Locator firstValid = null;
			for (int i = 0; i < closestLocatorsOrderedByClosest.Count; ++i)
			{
				if (!closestLocatorsOrderedByClosest[i].Enabled)
					continue;

				if (!NavMesh.CalculatePath(_position, closestLocatorsOrderedByClosest[i].Position.transform.position, _layerMask, _path))
					continue;

				if (_path.status != NavMeshPathStatus.PathComplete)
					continue;

				//The locator is a valid end for the path, let's see if the AssassinCharacter can just pop there directly. Then we should chose this ONLY locator.
				if (ParcourHelper.CanUseLocatorDirectly(_assassin, closestLocatorsOrderedByClosest[i]))
				{
					_locator = closestLocatorsOrderedByClosest[i];
					return true;
				}

				if (firstValid == null)
					firstValid = closestLocatorsOrderedByClosest[i];
			}

			// Every candidate tried after firstValid overwrote _path, so the path is recomputed
			// for the chosen locator before returning.
			_locator = firstValid;
			if (_locator != null)
				NavMesh.CalculatePath(_position, _locator.Position.transform.position, _layerMask, _path);
			return _locator != null;
		}

		public override int Priority => (int)LogicConstants.ComponentPriorities.InteractableLocators;

		/// <summary>
		/// Uses the object found under the name Middle; reading it before activation, or when that
		/// child is missing, throws on the null object.
		/// </summary>
		public Vector3 IconPosition => m_Center.transform.position;

		public ReadOnlyCollection<Locator> Locators => m_LocatorsAccess;

		public GameObject Rest { get { return m_Rest; } private set { m_Rest = value; } }

		public GameObject Base { get { return m_Base; } private set { m_Base = value; } }

		public GameObject Center { get { return m_Center; } private set { m_Center = value; } }

		#endregion

		#region Public Methods

		public InteractionLocators(IEntity _entity) : base(_entity)
		{
			m_LocatorsAccess = new ReadOnlyCollection<Locator>(m_Locators);
		}

		#endregion

		#region Private Methods

		private void InitializeLocators()
		{
			// Base is read from the child named Center and Center from the child named Middle.
			// Center also serves as the fallback step and as the plane origin for every locator.
			Base = GameObject.FindChildByName("Center");
			Center = GameObject.FindChildByName("Middle");
			Rest = GameObject.FindChildByName("Rest");

			var rootGameObject = GameObject.FindChildByName(LocatorRootName);
			if (rootGameObject != null)
			{
				for (int i = 0; i < rootGameObject.transform.childCount; ++i)
				{
					var currentRootGameObject = rootGameObject.transform.GetChild(i);
					if (currentRootGameObject == null || currentRootGameObject.gameObject == null)
						continue;

					var locatorPositionGameObj = currentRootGameObject.gameObject;
					// A locator object with no usable child steps toward Center instead.
					GameObject locatorStepGameObj = Center;
					for (int j = 0; j < locatorPositionGameObj.transform.childCount; ++j)
					{
						var currentStepPosition = locatorPositionGameObj.transform.GetChild(j);
						if (currentStepPosition != null && currentStepPosition.gameObject != null)
						{
							locatorStepGameObj = currentStepPosition.gameObject;
							break;
						}
					}

					m_Locators.Add(new Locator(locatorPositionGameObj, locatorStepGameObj, Center));
				}
			}

			// This second pass needs every locator built first, because each offset limit compares
			// against all the other steps.
			for (int i = 0; i < m_Locators.Count; ++i)
			{
				if (m_Locators[i].Step == null)
					continue;

				var currentLocatorPos = m_Locators[i].Step.transform.position;
				// Flat direction lying in the locator plane, that is, sideways along its edge.
				var maxOffsetPlaneNormal = Vector3.Cross(m_Locators[i].Plane.normal, Vector3.up);

				var farthestMinCornerDist = 0.0F;
				var farthestMaxCornerDist = 0.0F;
				for (int j = 0; j < m_Locators.Count; ++j)
				{
					if (i == j || m_Locators[j].Step == null)
						continue;

					var currentCornerDistVec = m_Locators[j].Step.transform.position - currentLocatorPos;
					var currentCornerDist = Vector3.Dot(currentCornerDistVec, maxOffsetPlaneNormal);
					farthestMinCornerDist = Mathf.Min(farthestMinCornerDist, currentCornerDist);
					farthestMaxCornerDist = Mathf.Max(farthestMaxCornerDist, currentCornerDist);
				}
				// Starting both extremes at 0 and taking the smaller magnitude makes MaxOffset the
				// nearer side, and 0 whenever one side has no neighbour. Example: offsets -3 and
				// +1 give min -3 and max 1, so MaxOffset is 1; offsets +2 and +4 give 0.
				m_Locators[i].MaxOffset = Mathf.Min(-farthestMinCornerDist, farthestMaxCornerDist);
			}
		}
		#endregion
	}
}
