/*
 * Sets the shared mesh's bounds to a fixed box at start; since the mesh is shared, every renderer
 * using it gets the same bounds.
 */
using UnityEngine;

namespace SharedEnvironmentLib.Environment
{
    [RequireComponent(typeof(MeshFilter))]
    class EnforceBounds : MonoBehaviour
    {
        public Vector3 Center = Vector3.zero;
        public Vector3 Extends = Vector3.one;
        public MeshFilter TargetFilter;

        // Use this for initialization
        public void Start()
        {
            UpdateBounds();
        }

        void UpdateBounds()
        {
            if (TargetFilter != null)
            {
                // Extends is passed as the full size, so (1,1,1) spans from 0.5 below to 0.5 above
                // Center on each axis.
                TargetFilter.sharedMesh.bounds = new Bounds(Center, Extends);
            }
        }
    }
}
