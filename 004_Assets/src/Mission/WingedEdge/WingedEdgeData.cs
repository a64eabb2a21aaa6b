using System.Collections.Generic;

using UnityEngine;

namespace Mission.WingedEdge
{
    /// <summary>
    /// A plane graph of vertices and undirected edges, split by BuildData into its bounded faces
    /// (the sectors), each listing its corners counter-clockwise.
    /// </summary>
    public class WingedEdgeData
    {
        public class Vertex
        {
            public float[] Position;
        }

        public class Face
        {
            public readonly List<Vertex> Vertices = new List<Vertex>();
        }

        private readonly List<Vertex> m_vertices = new List<Vertex>();
        private readonly List<List<int>> m_neighbours = new List<List<int>>();

        public readonly List<Face> Faces = new List<Face>();

        public void AddVertex(Vector2 _position)
        {
            m_vertices.Add(new Vertex { Position = new[] { _position.x, _position.y } });
            m_neighbours.Add(new List<int>());
        }

        public void AddEdge(int _from, int _to)
        {
            m_neighbours[_from].Add(_to);
            m_neighbours[_to].Add(_from);
        }

        /// <summary>
        /// Walks every directed edge once, turning at each vertex to the next edge clockwise from the
        /// one it came by; a walk with positive area is a bounded face, the negative one the outside.
        /// </summary>
        public void BuildData()
        {
            Faces.Clear();
            for (int v = 0; v < m_neighbours.Count; v++)
            {
                int from = v;
                m_neighbours[v].Sort((a, b) => Angle(from, a).CompareTo(Angle(from, b)));
            }

            var visited = new HashSet<long>();
            for (int start = 0; start < m_neighbours.Count; start++)
            {
                foreach (int next in m_neighbours[start])
                {
                    var cycle = new List<int>();
                    int u = start;
                    int v = next;
                    while (visited.Add(((long)u << 32) | (uint)v))
                    {
                        cycle.Add(u);
                        List<int> around = m_neighbours[v];
                        int back = around.IndexOf(u);
                        int w = around[(back - 1 + around.Count) % around.Count];
                        u = v;
                        v = w;
                    }

                    if (cycle.Count >= 3 && Area(cycle) > 0f)
                    {
                        var face = new Face();
                        foreach (int corner in cycle)
                            face.Vertices.Add(m_vertices[corner]);
                        Faces.Add(face);
                    }
                }
            }
        }

        private float Angle(int _from, int _to)
        {
            return Mathf.Atan2(m_vertices[_to].Position[1] - m_vertices[_from].Position[1], m_vertices[_to].Position[0] - m_vertices[_from].Position[0]);
        }

        private float Area(List<int> _cycle)
        {
            float area = 0f;
            for (int i = 0; i < _cycle.Count; i++)
            {
                float[] a = m_vertices[_cycle[i]].Position;
                float[] b = m_vertices[_cycle[(i + 1) % _cycle.Count]].Position;
                area += a[0] * b[1] - b[0] * a[1];
            }

            return area * 0.5f;
        }
    }
}
