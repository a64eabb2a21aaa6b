/*
 * Turns a hand-edited graph of 2D points and connecting edges into closed polygonal sectors, and
 * finds which sector contains a given position. Editor calls change the vertex and edge lists, and
 * most of them end by calling ComputeSectors, which rebuilds the winged-edge structure from those
 * lists and replaces Data.Sectors with one sector per face it finds. Data.Sectors is what the
 * mission data carries. After a read, OnPostRead rebuilds the editable vertices and edges from the
 * stored sector polygons, so the two forms stay in step. Edge endpoints are positions in Vertices,
 * so any removal from Vertices has to renumber the edges.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;

public class MissionSectors : MissionBase<MissionSectorsData>
{
    /// <summary>
    /// Undirected link between two vertices, stored as their positions in Vertices.
    /// </summary>
    public class Edge
    {
        public int IndexFrom;
        public int IndexTo;
    }
    private BBList<Edge> m_edges = new BBList<Edge>();
    public BBList<Vector2> Vertices = new BBList<Vector2>();

    /// <summary>
    /// Rebuilt from scratch on every ComputeSectors call; only its Faces are read back out.
    /// </summary>
    private Mission.WingedEdge.WingedEdgeData m_wingedEdgeData = new Mission.WingedEdge.WingedEdgeData();

    public List<Edge> Edges
    {
        get { return m_edges; }
    }

    #region Editor interface
    /// <summary>
    /// Ignores negative or equal indices and any edge already present in either direction, so (2,5)
    /// and (5,2) count as one edge. Pass _update false when adding many edges, then call
    /// ComputeSectors once at the end.
    /// </summary>
    public void AddEdge(int _from, int _to, bool _update = true)
    {
        if (_from < 0 || _to < 0 || _from == _to)
        {
            return;
        }
        for (int i = 0; i < Edges.Count; i++)
        {
            if (Edges[i].IndexFrom == _from && Edges[i].IndexTo == _to)
            {
                return;
            }
            if (Edges[i].IndexFrom == _to && Edges[i].IndexTo == _from)
            {
                return;
            }
        }
        Edges.Add(new Edge() { IndexFrom = _from, IndexTo = _to });
        if (_update)
        {
            ComputeSectors();
        }
    }

    public void Clear()
    {
        Edges.Clear();
        Vertices.Clear();
        
        ComputeSectors();
    }

    /// <summary>
    /// Snaps to an existing vertex within Select's radius and returns its index; otherwise appends
    /// the point and returns the new last index.
    /// </summary>
    public int AddVertex(Vector2 _worldPos2d)
    {
        var index = Select(_worldPos2d);
        if (index < 0)
        {
            Vertices.Add(_worldPos2d);
            return Vertices.Count - 1;
        }
        return index;
    }

    /// <summary>
    /// Face i becomes sector i, so sector indices follow the face order of the winged-edge build
    /// and can change after any edit.
    /// </summary>
    private void ComputeSectors()
    {
        m_wingedEdgeData = new Mission.WingedEdge.WingedEdgeData();

        for (int i = 0; i < Vertices.Count; i++)
        {
            m_wingedEdgeData.AddVertex(Vertices[i]);
        }
        for (int i = 0; i < Edges.Count; i++)
        {
            m_wingedEdgeData.AddEdge(Edges[i].IndexFrom, Edges[i].IndexTo);
        }

        m_wingedEdgeData.BuildData();

        Helpers.ClearIfNotEmpty(Data.Sectors);
        for (int i = 0; i < m_wingedEdgeData.Faces.Count; i++)
        {
            var face = m_wingedEdgeData.Faces[i];
            var sector = new MissionSector();
            foreach (var vertex in face.Vertices)
            {
                sector.Vertices.Add(new Assets.Scripts.Network.Missions.Math.Point2D(vertex.Position[0], vertex.Position[1]));
            }
            sector.Index = i;
            Data.Sectors.Add(sector);
        }
    }

    /// <summary>
    /// Returns the first sector in list order whose polygon test accepts the point, or null when no
    /// sector does.
    /// </summary>
    public MissionSector GetSector(Vector2 _checkPosition)
    {
        for (int i = 0; i < Data.Sectors.Count; i++)
        {
            var sector = Data.Sectors[i];
            if (sector.Contains(new Assets.Scripts.Network.Missions.Math.Point2D(_checkPosition.x, _checkPosition.y), false))
            {
                return sector;
            }
        }
        return null;
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Derives Vertices and Edges from the sectors just read; editor state from before the read
        // is discarded.
        BuildGeometryFromSectors();
    }

    public void RemoveEdge(int _edgeIndex)
    {
        Edges.RemoveAt(_edgeIndex);
        ComputeSectors();
    }

    /// <summary>
    /// Edges touching the vertex are dropped first, then higher indices shift down by one. Removing
    /// vertex 1 from edges (0,2) and (2,3) leaves (0,1) and (1,2).
    /// </summary>
    public void RemoveVertex(int _index)
    {
        RemoveEdgesUsing(_index);
        Vertices.RemoveAt(_index);
        for (int i = 0; i < Edges.Count; i++)
        {
            if (Edges[i].IndexFrom > _index)
            {
                Edges[i].IndexFrom--;
            }
            if (Edges[i].IndexTo > _index)
            {
                Edges[i].IndexTo--;
            }
        }
    }

    /// <summary>
    /// Compares squared distances, so the cutoff of 20 is a radius of about 4.47 units. Vertices at
    /// (0,0) and (3,0) with a query at (1,0) give distances 1 and 4, and index 0 is returned. A
    /// query at (10,0) gives a best distance of 49, so the result is -1. The loop runs backwards
    /// with a strict comparison, so on a tie the higher index wins.
    /// </summary>
    public int Select(Vector2 _worldPosition)
    {
        float bestDistance = Single.MaxValue;
        int bestIndex = -1;

        for (int i = Vertices.Count - 1; i >= 0; i--)
        {
            float distance = Vector3.SqrMagnitude(_worldPosition - Vertices[i]);
            if (distance < bestDistance)
            {
                bestIndex = i;
                bestDistance = distance;
            }
        }

        if (bestDistance > 20)
        {
            return -1;
        }

        return bestIndex;
    }

    /// <summary>
    /// Unlike Select this has no distance limit: it returns the nearest edge wherever the point is,
    /// and -1 only when there are no edges.
    /// </summary>
    public int SelectEdge(Vector2 _worldPos)
    {
        float minimum = Single.MaxValue;
        int index = -1;
        for (int i = 0; i < Edges.Count; i++)
        {
            float magnitude = GetClosestMagnitude(Edges[i], _worldPos);
            if (magnitude < minimum)
            {
                minimum = magnitude;
                index = i;
            }
        }
        return index;
    }
    /// <summary>
    /// Walks each polygon's corners and wraps from the last to the first. Shared corners merge
    /// through AddVertex snapping, and shared sides merge through AddEdge's duplicate check. Two
    /// squares with a common side give 6 vertices and 7 edges.
    /// </summary>
    private void BuildGeometryFromSectors()
    {
        Helpers.ClearIfNotEmpty(Vertices);
        Helpers.ClearIfNotEmpty(Edges);
        for (int i = 0; i < Data.Sectors.Count; i++)
        {
            MissionSector sector = Data.Sectors[i];
            for (int j = 0; j < sector.Vertices.Count; j++)
            {
                var a = sector.Vertices[j];
                var b = sector.Vertices[(j + 1) % sector.Vertices.Count];
                int indexA = AddVertex(new Vector2(a[0], a[1]));
                int indexB = AddVertex(new Vector2(b[0], b[1]));
                AddEdge(indexA, indexB, false);
            }
        }

        ComputeSectors();
    }
    #endregion

    /// <summary>
    /// Projects the point onto the line through both endpoints, with projLen as the fraction along
    /// the edge, and returns the squared distance to that foot. projLen is not clamped, so a point
    /// past either end is measured against the extended line.
    /// </summary>
    private float GetClosestMagnitude(Edge _edge, Vector2 _point)
    {
        Vector2 start = Vertices[_edge.IndexFrom];
        Vector2 end = Vertices[_edge.IndexTo];

        // Get dot product  
        Vector2 e1 = new Vector2(_point.x - start.x, _point.y - start.y);
        Vector2 e2 = new Vector2(end.x - start.x, end.y - start.y);

        float len2 = e2.x * e2.x + e2.y * e2.y;
        float valDp = e1.x * e2.x + e1.y * e2.y;
        float projLen = valDp / len2;

        Vector2 closest = new Vector2(start.x + (e2.x * projLen),
                                      start.y + (e2.y * projLen));

        return Vector2.SqrMagnitude(closest - _point);
    }

    /// <summary>
    /// The argument is a vertex index and is matched against both endpoints. The loop runs
    /// backwards so RemoveAt does not skip the entry that moves into the freed slot.
    /// </summary>
    private void RemoveEdgesUsing(int _edgeIndex)
    {
        for (int i = Edges.Count - 1; i >= 0; i--)
        {
            if (Edges[i].IndexFrom == _edgeIndex || Edges[i].IndexTo == _edgeIndex)
            {
                Edges.RemoveAt(i);
            }
        }
        ComputeSectors();
    }
}
