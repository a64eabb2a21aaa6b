/*
 * Collects mesh edges that an EdgeFilter accepts into Guidance.Edge records. BuildEdgeList walks
 * each triangle side and tests the pair of normals on a shared side, or the single normal on a
 * side with no neighbour. Accepted sides are stored with transformed endpoints and normals.
 * Results accumulate in m_edgeList, which GetEdgeList returns directly.
 */
using System.Collections.Generic;

using UnityEngine;

public class EdgeFinder
{
    public List<Guidance.Edge> GetEdgeList()
    {
        return m_edgeList;
    }

    public void BuildEdgeList(Matrix4x4 _matrix, EdgeFilter _edgeFilter, Mesh _meshShape, TrianglesNeighbor _trianglesNeighbor)
    {
        Vector3 normaltmp = Vector3.zero;
        TrianglesNeighbor.TriangleNeighbor[] neig = _trianglesNeighbor.GetNeighbor();

        //Parcour le maillage par triangle
        for (int idTriangle = 0; idTriangle < _meshShape.triangles.Length / 3; idTriangle++)
        {
            Vector3 normaltTriangle = _trianglesNeighbor.GetNormalTriangle(idTriangle);

            //Parcour les sommets du triangle courant
            for (int idEdge = 0; idEdge < 3; idEdge++)
            {
                bool bIsent = false;

                // -1 marks a side with no neighbouring triangle, which is tested with the
                // single-normal AcceptEdge overload.
                int neighbor = neig[idTriangle].m_indicesTriangles[idEdge];
                if (neighbor != -1)
                {
                    //Si n'est pas encore traité ce triangle
                    if (neig[neighbor].m_flag == TrianglesNeighbor.TriangleNeighbor.EdgeFlag.to_be_processed)
                    {
                        // Only neighbours not yet marked treated are tested, so each shared side
                        // is judged once, from the triangle visited first.
                        normaltmp = _trianglesNeighbor.GetNormalTriangle(neighbor);

                        if (_edgeFilter.AcceptEdge(normaltTriangle, normaltmp))
                        {
                            bIsent = true;
                        }
                    }
                }
                else
                {
                    if (_edgeFilter.AcceptEdge(normaltTriangle))
                    {
                        // A border side reuses the triangle's own normal, so startNormal and
                        // endNormal come out equal.
                        normaltmp = normaltTriangle;
                        bIsent = true;
                    }
                }

                if (bIsent)
                {
                    int[] triangles = _meshShape.triangles;
                    // The side stored for idEdge is the one opposite that corner: idEdge 0 uses
                    // corners 1 and 2, and idEdge 2 uses corners 0 and 1.
                    int idSommetCourant = triangles[3 * idTriangle + ((idEdge + 1) % 3)];
                    int idSommetDernier = triangles[3 * idTriangle + ((idEdge + 2) % 3)];

                    Guidance.Edge edge = new Guidance.Edge();
                    // w = 1 lets the matrix translation move the points; the normals use w = 0, so
                    // only rotation and scale apply before normalizing.
                    edge.start = _matrix * new Vector4(_meshShape.vertices[idSommetCourant].x, _meshShape.vertices[idSommetCourant].y, _meshShape.vertices[idSommetCourant].z, 1.0f);
                    edge.end = _matrix * new Vector4(_meshShape.vertices[idSommetDernier].x, _meshShape.vertices[idSommetDernier].y, _meshShape.vertices[idSommetDernier].z, 1.0f);
                    edge.startNormal = (_matrix * new Vector4(normaltTriangle.x, normaltTriangle.y, normaltTriangle.z, 0.0f)).normalized;
                    edge.endNormal = (_matrix * new Vector4(normaltmp.x, normaltmp.y, normaltmp.z, 0.0f)).normalized;
                    
                    m_edgeList.Add(edge);
                }
            }

            neig[idTriangle].m_flag = TrianglesNeighbor.TriangleNeighbor.EdgeFlag.treated;
        }
    }

    readonly List<Guidance.Edge> m_edgeList = new List<Guidance.Edge>();
}
