/*
 * Stores a serialized list of edges, each with two endpoints and two normals, and draws them as
 * gizmos when selected. AddEdges appends without clearing, and EdgeList exposes the live list.
 * Drawing treats stored points and normals as local to this object's transform.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Guidance : MonoBehaviour
{
    public List<Edge> EdgeList { get { return m_edgeList; } }

    public void AddEdges(List<Edge> _edgeList)
    {
        m_edgeList.AddRange(_edgeList);
    }

    [SerializeField]
    private List<Edge> m_edgeList = new List<Edge>();

    [Serializable]
    public class Edge
    {
        [SerializeField]
        public Vector3 start;
        [SerializeField]
        public Vector3 end;
        [SerializeField]
        public Vector3 startNormal;
        [SerializeField]
        public Vector3 endNormal;
    }

    private void OnDrawGizmosSelected()
    {
        Color color = Gizmos.color;

        foreach (Edge edge in m_edgeList)
        {

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.TransformPoint(edge.start), transform.TransformPoint(edge.end));

            Gizmos.color = Color.green;

            Vector3 mid = transform.TransformPoint(edge.start + ((edge.end - edge.start) / 2));
            Gizmos.DrawLine(mid, mid + transform.TransformDirection(edge.startNormal * 0.1f));
            Gizmos.DrawLine(mid, mid + transform.TransformDirection(edge.endNormal * 0.1f));
        }

        Gizmos.color = color;
    }
}
