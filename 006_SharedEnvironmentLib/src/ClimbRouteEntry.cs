/*
 * Pairs one EdgeObject with a Vector3 point, kept in private serialized fields so Unity saves them
 * while code reads and writes them through Edge and ClosestPoint.
 */
using UnityEngine;

[System.Serializable]
public class ClimbRouteEntry
{
    public EdgeObject Edge
    {
        get { return m_Edge; }
        set { m_Edge = value; }
    }

    public Vector3 ClosestPoint
    {
        get { return m_ClosestPoint; }
        set { m_ClosestPoint = value; }
    }

    public ClimbRouteEntry(EdgeObject _edge, Vector3 _closestPoint)
    {
        Edge = _edge;
        ClosestPoint = _closestPoint;
    }

    [SerializeField]
    private EdgeObject m_Edge;
    [SerializeField]
    private Vector3 m_ClosestPoint;
}
