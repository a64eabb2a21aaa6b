/*
 * Keeps a static octree of world-space edges taken from every Guidance component in the scene. It
 * answers queries for edges near a point, inside a box, or between two positions. RebuildEdgeIndex
 * sizes the tree from the box around all edge endpoints, inserts each edge longer than
 * MinEdgeLength under its own bounds, and fixates the tree. Each query builds the tree on first
 * use. Box queries fetch a sphere of candidates and narrow them with BoundsCast.
 */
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

	public static void RebuildEdgeIndex()
	{
		Profiling.Start("EdgeDetector.RebuildEdgeIndex");
		Guidance[] guides = SceneTools.FindObjectsOfType<Guidance>();
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (Guidance guidance in guides)
		{
			foreach (Guidance.Edge edge in guidance.EdgeList)
			{
				Vector3 start = guidance.transform.TransformPoint(edge.start);
				Vector3 end = guidance.transform.TransformPoint(edge.end);
				min = Vector3.Min(min, start);
				min = Vector3.Min(min, end);
				max = Vector3.Max(max, start);
				max = Vector3.Max(max, end);
			}
		}
		int edgeCount = 0;
		// Initial size is the diagonal length of the endpoint box, and the centre is its midpoint.
		s_edgeOctree = new Octree<EdgeObject>((max - min).magnitude, 1.5f, 5, (max + min) / 2f);
		foreach (Guidance guidance in guides)
		{
			foreach (Guidance.Edge edge in guidance.EdgeList)
			{
				EdgeObject edgeObject = CreateEdgeObject(guidance, edge);
				if (IsEdgeValid(edgeObject))
				{
					Bounds _b = default(Bounds);
					// Component-wise min and max give a valid box whatever the endpoint order.
					_b.SetMinMax(Vector3.Min(edgeObject.Start, edgeObject.End), Vector3.Max(edgeObject.Start, edgeObject.End));
					s_edgeOctree.Add(edgeObject, _b);
					edgeCount++;
				}
			}
		}
		s_edgeOctree.Fixate();
		Profiling.Stop();
	}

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
		BBList<EdgeObject> edges = new BBList<EdgeObject>();
		if (s_edgeOctree == null)
		{
			RebuildEdgeIndex();
		}
		s_edgeOctree.GetObjects(edges, _pos, _radius);
		return edges;
	}

	public static List<EdgeObject> GetEdges(Bounds _bounds)
	{
		List<EdgeObject> _hit;
		// The sphere radius is the full box diagonal, twice the centre-to-corner distance, so the
		// candidates cover the box before BoundsCast filters them.
		BoundsCast(GetEdges(_bounds.center, _bounds.size.magnitude), _bounds, out _hit);
		return _hit;
	}

	public static List<EdgeObject> GetEdges(OffMeshLinkMeta _linkMeta)
	{
		OffMeshLink link = _linkMeta.GetComponent<OffMeshLink>();
		Vector3 start = link.startTransform.position;
		Vector3 end = link.endTransform.position;
		float padding = EdgeSearchRadius * 2f;
		return GetEdges(new Bounds((start + end) * 0.5f, new Vector3(Mathf.Abs(start.x - end.x) + padding, Mathf.Abs(start.y - end.y) + padding, Mathf.Abs(start.z - end.z) + padding)));
	}

	public static List<EdgeObject> GetEdges(Vector3 _startPosition, Vector3 _endPosition)
	{
		float padding = EdgeSearchRadius * 2f;
		// The box spans the two points plus EdgeSearchRadius beyond them on every axis. With
		// radius 5, points (0,0,0) and (10,2,0) give centre (5,1,0) and size (20,12,10).
		return GetEdges(new Bounds((_startPosition + _endPosition) * 0.5f, new Vector3(Mathf.Abs(_startPosition.x - _endPosition.x) + padding, Mathf.Abs(_startPosition.y - _endPosition.y) + padding, Mathf.Abs(_startPosition.z - _endPosition.z) + padding)));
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
		Guidance[] guides = SceneTools.FindObjectsOfType<Guidance>();
		foreach (Guidance guide in guides)
		{
			// The octree keeps its edges until RebuildEdgeIndex runs again.
			UnityEngine.Object.DestroyImmediate(guide);
		}
	}

	public static EdgeObject CreateEdgeObject(Guidance _guide, Guidance.Edge _e)
	{
		EdgeObject edgeObject = new EdgeObject(_guide.gameObject, _guide.transform.TransformPoint(_e.start), _guide.transform.TransformPoint(_e.end));
		Vector3 startNormal = _guide.transform.TransformDirection(_e.startNormal);
		Vector3 endNormal = _guide.transform.TransformDirection(_e.endNormal);
		// The normal with the lower y goes first, flattened onto the horizontal plane; on a tie,
		// the end normal is the one flattened. A purely vertical normal flattens to zero.
		if (startNormal.y < endNormal.y)
		{
			startNormal.y = 0f;
			startNormal.Normalize();
			edgeObject.Normals[0] = startNormal;
			edgeObject.Normals[1] = endNormal;
			return edgeObject;
		}
		endNormal.y = 0f;
		endNormal.Normalize();
		edgeObject.Normals[0] = endNormal;
		edgeObject.Normals[1] = startNormal;
		return edgeObject;
	}

	public static bool IsEdgeValid(EdgeObject _edge)
	{
		// Comparing squared lengths avoids a square root. An edge exactly MinEdgeLength long is
		// rejected.
		return (_edge.End - _edge.Start).sqrMagnitude > MinEdgeLength * MinEdgeLength;
	}

	public static bool BoundsCast(List<EdgeObject> _edges, Bounds _bounds, out List<EdgeObject> _hit)
	{
		Bounds _b = new Bounds(_bounds.center, _bounds.size);
		_hit = _edges.Where(delegate(EdgeObject _edge)
		{
			float _dist;
			Vector3 end = _edge.End;
			Vector3 span = end - _edge.Start;
			// An edge is kept when both endpoints lie inside the box, or when a ray from Start
			// along the edge meets the box no farther away than the edge's length.
			if (_b.Contains(_edge.Start) && _b.Contains(_edge.End))
			{
				return true;
			}
			return _b.IntersectRay(new Ray(_edge.Start, span.normalized), out _dist) && Math.Abs(_dist) <= span.magnitude;
		}).ToList();
		return _hit.Count > 0;
	}
}
