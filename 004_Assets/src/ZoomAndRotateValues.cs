/*
 * Holds zoom and rotate tuning: a flip flag, damping and two drag distances. CopyFrom overwrites
 * all four fields from another instance.
 */
using UnityEngine;

public class ZoomAndRotateValues : MonoBehaviour
{
    [SerializeField] public bool flip = true;
    [SerializeField] public float damping = 0.1f;
    [SerializeField] public float zoomDragDistance = 0.2f;
    [SerializeField] public float rotateDragDistance = 0.35f;
    /// <summary>
    /// Copies field by field and dereferences _other, so a null argument throws.
    /// </summary>
    public void CopyFrom(ZoomAndRotateValues _other)
    {
        flip = _other.flip;
        damping = _other.damping;
        zoomDragDistance = _other.zoomDragDistance;
        rotateDragDistance = _other.rotateDragDistance;
    }
}
