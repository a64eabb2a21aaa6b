/*
 * When its object is selected, draws the outline of one triangle from the shared mesh, chosen by
 * m_triangleIndex. Each guard returns silently, so a wrong setup simply draws nothing.
 */
using UnityEngine;

internal class MeshDebugger : MonoBehaviour
{
    public int m_triangleIndex = -1;

    private void OnDrawGizmosSelected()
    {
        if (m_triangleIndex < 0)
            return;

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter == null)
            return;

        if (meshFilter.sharedMesh == null)
            return;

        // Triangle count is the index count divided by 3: with 12 indices, triangles 0 to 3 are
        // valid and 4 draws nothing.
        if (m_triangleIndex >= meshFilter.sharedMesh.triangles.Length/3)
            return;


        // Vertices and indices both come from sharedMesh.
        Mesh mesh = meshFilter.sharedMesh;
        int triangle = m_triangleIndex;
        Vector3 vertex1 = mesh.vertices[meshFilter.sharedMesh.triangles[triangle * 3 + 0]];
        Vector3 vertex2 = mesh.vertices[meshFilter.sharedMesh.triangles[triangle * 3 + 1]];
        Vector3 vertex3 = mesh.vertices[meshFilter.sharedMesh.triangles[triangle * 3 + 2]];

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.TransformPoint(vertex1), transform.TransformPoint(vertex2));
        Gizmos.DrawLine(transform.TransformPoint(vertex2), transform.TransformPoint(vertex3));
        Gizmos.DrawLine(transform.TransformPoint(vertex3), transform.TransformPoint(vertex1));
    }
}
