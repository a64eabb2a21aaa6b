/*
 * Shape contract: point containment, a frustum-plane test, gizmo drawing, and bounds that only
 * subclasses may set.
 */
using UnityEngine;

abstract class TriggerShape : MonoBehaviour
{
    public abstract bool Inside(Vector3 _worldPos);
    public abstract bool Inside(Plane[] _planes);
    public abstract void DrawGizmo();
    public abstract Bounds bounds { get; protected set; }
}
