using UnityEngine;

class TriggerShapeSphere : TriggerShape
{
    [SerializeField]
    private float m_radius = 1.0f;
    /// <summary>
    /// Cached in Start; changing m_radius later leaves this and bounds stale.
    /// </summary>
    private float m_radiusSq;//square distance

    public override Bounds bounds { get; protected set; }

    void Start()
    {
        // making cache
        m_radiusSq = m_radius * m_radius;

        // Bounds use the Start position and are not refreshed when the object moves.
        UpdateBounds();
    }

    void UpdateBounds()
    {
        // Set the Bounding box to include it
        float diameter = m_radius * 2f;
        bounds = new Bounds(transform.position, new Vector3(diameter, diameter, diameter));
    }


    public override bool Inside(Vector3 _worldPos)
    {
        // Strict comparison: a point exactly on the surface counts as outside.
        return ((transform.position - _worldPos).sqrMagnitude < m_radiusSq);
    }

	public override bool Inside(Plane[] _planes)
    {
        var sphereCenterPos = transform.position;

        // This function should be called ONLY after the spheres' positions have been moved in the update
        for (int i = 0; i < _planes.Length; i++)
        {
            // Sphere is out only when wholly behind one plane; touching a plane still counts as
            // inside.
            if (_planes[i].GetDistanceToPoint(sphereCenterPos) + m_radius <= 0)
            {
                return false;
            }
        }

        return true;
    }

    public override void DrawGizmo()
    {
        Gizmos.DrawWireSphere(transform.position, m_radius);
    }
}
