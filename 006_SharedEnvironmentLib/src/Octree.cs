using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An octree of objects with fixed bounds. Each object sits in the smallest cell that holds its
/// bounds whole (at most maxDepth levels down, cells no smaller than minNodeSize); queries return
/// the objects whose bounds touch a sphere.
/// </summary>
public class Octree<T>
{
	private class Node
	{
		public Bounds Bounds;
		public Node[] Children;
		public List<KeyValuePair<T, Bounds>> Items = new List<KeyValuePair<T, Bounds>>();
	}

	private readonly Node m_root;
	private readonly float m_minNodeSize;
	private readonly int m_maxDepth;

	public Octree(float _size, float _minNodeSize, int _maxDepth, Vector3 _center)
	{
		m_root = new Node { Bounds = new Bounds(_center, Vector3.one * _size) };
		m_minNodeSize = _minNodeSize;
		m_maxDepth = _maxDepth;
	}

	public void Add(T _object, Vector3 _center, float _radius)
	{
		Add(_object, new Bounds(_center, Vector3.one * (2f * _radius)));
	}

	public void Add(T _object, Bounds _bounds)
	{
		Node node = m_root;
		for (int depth = 0; depth < m_maxDepth && node.Bounds.size.x * 0.5f >= m_minNodeSize; ++depth)
		{
			Vector3 c = node.Bounds.center;
			Vector3 quarter = node.Bounds.size * 0.25f;
			int index = (_bounds.center.x >= c.x ? 1 : 0) | (_bounds.center.y >= c.y ? 2 : 0) | (_bounds.center.z >= c.z ? 4 : 0);
			Vector3 childCenter = new Vector3(c.x + ((index & 1) != 0 ? quarter.x : -quarter.x), c.y + ((index & 2) != 0 ? quarter.y : -quarter.y), c.z + ((index & 4) != 0 ? quarter.z : -quarter.z));
			Bounds childBounds = new Bounds(childCenter, node.Bounds.size * 0.5f);
			if (!childBounds.Contains(_bounds.min) || !childBounds.Contains(_bounds.max))
				break;
			if (node.Children == null)
				node.Children = new Node[8];
			if (node.Children[index] == null)
				node.Children[index] = new Node { Bounds = childBounds };
			node = node.Children[index];
		}
		node.Items.Add(new KeyValuePair<T, Bounds>(_object, _bounds));
	}

	/// <summary>
	/// Called once every object is in: trims the cells' storage.
	/// </summary>
	public void Fixate()
	{
		Fixate(m_root);
	}

	private static void Fixate(Node _node)
	{
		_node.Items.TrimExcess();
		if (_node.Children != null)
			foreach (Node child in _node.Children)
				if (child != null)
					Fixate(child);
	}

	public void GetObjects(List<T> _result)
	{
		GetObjects(m_root, _result, Vector3.zero, -1f);
	}

	public void GetObjects(List<T> _result, Vector3 _position, float _radius)
	{
		GetObjects(m_root, _result, _position, _radius);
	}

	/// <summary>
	/// A negative radius takes every object.
	/// </summary>
	private static void GetObjects(Node _node, List<T> _result, Vector3 _position, float _radius)
	{
		foreach (KeyValuePair<T, Bounds> item in _node.Items)
			if (_radius < 0f || item.Value.SqrDistance(_position) <= _radius * _radius)
				_result.Add(item.Key);
		if (_node.Children == null)
			return;
		foreach (Node child in _node.Children)
			if (child != null && (_radius < 0f || child.Bounds.SqrDistance(_position) <= _radius * _radius))
				GetObjects(child, _result, _position, _radius);
	}

	/// <summary>
	/// Draws the cells that a query at this sphere visits.
	/// </summary>
	public void DrawDebug(Vector3 _position, float _radius)
	{
		DrawDebug(m_root, _position, _radius);
	}

	private static void DrawDebug(Node _node, Vector3 _position, float _radius)
	{
		if (_node.Bounds.SqrDistance(_position) > _radius * _radius)
			return;
		Gizmos.DrawWireCube(_node.Bounds.center, _node.Bounds.size);
		if (_node.Children != null)
			foreach (Node child in _node.Children)
				if (child != null)
					DrawDebug(child, _position, _radius);
	}
}
