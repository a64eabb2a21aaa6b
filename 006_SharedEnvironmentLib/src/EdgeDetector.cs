using System;
using System.Collections.Generic;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Helpers;
using UnityEngine;

public static class EdgeDetector
{
	public static float EdgeSearchRadius = 5f;

	public static float MinEdgeLength = 0.1f;

	private static Octree<EdgeObject> s_edgeOctree;

	/// <summary>
	/// Builds an octree over the world-space bounds of every Guidance edge; edges shorter than
	/// MinEdgeLength are left out.
	/// </summary>
	public static void RebuildEdgeIndex()
	{
		Profiling.Start("EdgeDetector.RebuildEdgeIndex");
		Guidance[] array = SceneTools.FindObjectsOfType<Guidance>();
		Vector3 lhs = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 lhs2 = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (Guidance guidance in array)
		{
			foreach (Guidance.Edge edge in guidance.EdgeList)
			{
				Vector3 point = guidance.transform.TransformPoint(edge.start);
				Vector3 point2 = guidance.transform.TransformPoint(edge.end);
				lhs = Vector3.Min(lhs, point);
				lhs = Vector3.Min(lhs, point2);
				lhs2 = Vector3.Max(lhs2, point);
				lhs2 = Vector3.Max(lhs2, point2);
			}
		}
		int num = 0;
		// Size is the diagonal of the bounds; with no edges the min and max stay at float
		// extremes.
		s_edgeOctree = new Octree<EdgeObject>((lhs2 - lhs).magnitude, 1.5f, 5, (lhs2 + lhs) / 2f);
		foreach (Guidance guidance2 in array)
		{
			foreach (Guidance.Edge edge2 in guidance2.EdgeList)
			{
				EdgeObject edgeObject = CreateEdgeObject(guidance2, edge2);
				if (IsEdgeValid(edgeObject))
				{
					Bounds _b = default(Bounds);
					_b.SetMinMax(Vector3.Min(edgeObject.Start, edgeObject.End), Vector3.Max(edgeObject.Start, edgeObject.End));
					s_edgeOctree.Add(edgeObject, _b);
					num++;
				}
			}
		}
		s_edgeOctree.Fixate();
		Profiling.Stop();
	}

	/// <summary>
	/// The index is built lazily on first query and then kept until RebuildEdgeIndex is called
	/// again.
	/// </summary>
	public static List<EdgeObject> GetEdges()
	{
		if (s_edgeOctree == null)
		{
			RebuildEdgeIndex();
		}
		BBList<EdgeObject> _out = new BBList<EdgeObject>();
		s_edgeOctree.GetObjects(_out);
		return _out;
	}

	public static List<EdgeObject> GetEdges(Vector3 _pos, float _radius)
	{
		BBList<EdgeObject> bBList = new BBList<EdgeObject>();
		if (s_edgeOctree == null)
		{
			RebuildEdgeIndex();
		}
		s_edgeOctree.GetObjects(bBList, _pos, _radius);
		return bBList;
	}

	public static List<EdgeObject> GetEdges(Bounds _bounds)
	{
		List<EdgeObject> _hit;
		// The octree pass uses a sphere of the box diagonal, wider than the box itself; BoundsCast
		// then keeps only edges inside or crossing the box.
		BoundsCast(GetEdges(_bounds.center, _bounds.size.magnitude), _bounds, out _hit);
		return _hit;
	}

	public static List<EdgeObject> GetEdges(OffMeshLinkMeta _linkMeta)
	{
		OffMeshLink component = _linkMeta.GetComponent<OffMeshLink>();
		Vector3 position = component.startTransform.position;
		Vector3 position2 = component.endTransform.position;
		// Pads every axis by twice the search radius (10 units by default) around the span between
		// the link ends.
		float num = EdgeSearchRadius * 2f;
		return GetEdges(new Bounds((position + position2) * 0.5f, new Vector3(Mathf.Abs(position.x - position2.x) + num, Mathf.Abs(position.y - position2.y) + num, Mathf.Abs(position.z - position2.z) + num)));
	}

	public static List<EdgeObject> GetEdges(Vector3 _startPosition, Vector3 _endPosition)
	{
		float num = EdgeSearchRadius * 2f;
		return GetEdges(new Bounds((_startPosition + _endPosition) * 0.5f, new Vector3(Mathf.Abs(_startPosition.x - _endPosition.x) + num, Mathf.Abs(_startPosition.y - _endPosition.y) + num, Mathf.Abs(_startPosition.z - _endPosition.z) + num)));
	}

	public static void DrawDebug(Vector3 _pos, float _radius)
	{
		Gizmos.color = Color.white;
		if (s_edgeOctree != null)
		{
			s_edgeOctree.DrawDebug(_pos, _radius);
		}
	}

	public static void DeleteGuidance()
	{
		Guidance[] array = SceneTools.FindObjectsOfType<Guidance>();
		foreach (Guidance guide in array)
		{
			UnityEngine.Object.DestroyImmediate(guide);
		}
	}

	public static EdgeObject CreateEdgeObject(Guidance _guide, Guidance.Edge _e)
	{
		EdgeObject edgeObject = new EdgeObject(_guide.gameObject, _guide.transform.TransformPoint(_e.start), _guide.transform.TransformPoint(_e.end));
		Vector3 vector = _guide.transform.TransformDirection(_e.startNormal);
		Vector3 vector2 = _guide.transform.TransformDirection(_e.endNormal);
		// The normal with the lower y is flattened onto the horizontal plane and stored first; the
		// other is kept as it is.
		if (vector.y < vector2.y)
		{
			vector.y = 0f;
			vector.Normalize();
			edgeObject.Normals[0] = vector;
			edgeObject.Normals[1] = vector2;
			return edgeObject;
		}
		vector2.y = 0f;
		vector2.Normalize();
		edgeObject.Normals[0] = vector2;
		edgeObject.Normals[1] = vector;
		return edgeObject;
	}

	public static bool IsEdgeValid(EdgeObject _edge)
	{
		// Compares squared lengths so no square root is needed; with a minimum of 0.1 the
		// threshold is 0.01.
		return (_edge.End - _edge.Start).sqrMagnitude > MinEdgeLength * MinEdgeLength;
	}

	public static bool BoundsCast(List<EdgeObject> _edges, Bounds _bounds, out List<EdgeObject> _hit)
	{
		Bounds _b = new Bounds(_bounds.center, _bounds.size);
		_hit = _edges.Where(delegate(EdgeObject _edge)
		{
			float _dist;
			Vector3 end = _edge.End;
			Vector3 vector = end - _edge.Start;
			if (_b.Contains(_edge.Start) && _b.Contains(_edge.End))
			{
				return true;
			}
			// An edge is hit if its start-to-end segment meets the box within the edge's own
			// length.
			return _b.IntersectRay(new Ray(_edge.Start, vector.normalized), out _dist) && Math.Abs(_dist) <= vector.magnitude;
		}).ToList();
		return _hit.Count > 0;
	}
}
