/*
 * Builds edge adjacency for a Unity mesh. Init stores the mesh's index and vertex arrays.
 * FindTriangleNeighbor then fills one TriangleNeighbor per triangle, where slot k names the
 * triangle across the edge opposite vertex k, or holds -1. Candidate neighbours come from a padded
 * bounding-box scan, shared edges are matched by vertex index or near-equal position, and
 * degenerate triangles are skipped on both sides. When a third triangle claims an edge that is
 * already linked, the pair whose face normals are most closely aligned keeps it, and the other
 * triangle's slot is cleared and flagged. GetNeighbor hands back the result array itself.
 */
using SharedBaseLib.Core;
using UnityEngine;

public class TrianglesNeighbor
{
    /// <summary>
    /// Adjacency record for one triangle: m_indicesTriangles[k] is the neighbour across the edge
    /// opposite vertex k, and bit k of m_flag marks that edge as having lost a contest during
    /// FindTriangleNeighbor.
    /// </summary>
    public class TriangleNeighbor
    {
        public int m_flag = 0;
        public int[] m_indicesTriangles = new int[3];

        /// <summary>
        /// Values EdgeFinder keeps in m_flag once the neighbours are resolved (all bits clear).
        /// </summary>
        public static class EdgeFlag
        {
            public const int to_be_processed = 0;
            public const int treated = 1;
        }

        /// <summary>
        /// Every slot starts at -1, the same value as PopTriangleNeighborIndexInvalid, meaning no
        /// neighbour.
        /// </summary>
        public TriangleNeighbor()
        {
            m_indicesTriangles[0] = m_indicesTriangles[1] = m_indicesTriangles[2] = -1;
            m_flag = 0;
        }
    }

    /// <summary>
    /// Normalises all three inputs so GetAngleNormalized can use the dot product directly as a
    /// cosine.
    /// </summary>
    public static float GetAngle(Vector3 _v0, Vector3 _v1, Vector3 _axis)
    {
        return GetAngleNormalized(_v0.normalized, _v1.normalized, _axis.normalized);
    }

    public static float GetAngleNormalized(Vector3 _v0, Vector3 _v1, Vector3 _axis)
    {
        // Dot values at or beyond ±1, which rounding can produce, are answered directly so Acos is
        // only called inside its domain.
        float _fRatio = Vector3.Dot(_v0, _v1);
        if (_fRatio >= 1.0f)
        {
            return 0.0f;
        }
        else if (_fRatio <= -1.0f)
        {
            return Mathf.PI;
        }
        else if (GetSinusNormalized(_v0, _v1, _axis) < 0.0f)
        {
            // The sign of the rotation about _axis makes the result signed in (-π, π); e.g.
            // v0=(1,0,0), v1=(0,1,0), axis=(0,0,-1) gives a cross of (0,0,1) pointing against the
            // axis, so the result is -π/2.
            return -Mathf.Acos(_fRatio);
        }
        return Mathf.Acos(_fRatio);
    }

    /// <summary>
    /// Returns the squared length of the cross product (sin² of the angle for unit inputs), negated
    /// when the cross points away from _axis; the caller here uses only its sign.
    /// </summary>
    public static float GetSinusNormalized(Vector3 _v0, Vector3 _v1, Vector3 _axis)
    {
        Vector3 _v2 = Vector3.Cross(_v0, _v1);
        float _fSinusSquare = _v2.sqrMagnitude;
        if (Vector3.Dot(_v2, _axis) < 0.0f)
        {
            return -_fSinusSquare;
        }
        return _fSinusSquare;
    }

    /// <summary>
    /// Takes a triangle number, not an index offset, and returns the unit normal of
    /// (v1-v0)×(v2-v0), so its direction follows the winding order.
    /// </summary>
    public Vector3 GetNormalTriangle(int _index)
    {
        int[] _indicesVertices = m_sourceMeshShapeTriangles;
        Vector3[] _vertices = m_sourceMeshShapeVertices;
        Vector3 _normalTriOut =
            Vector3.Cross(_vertices[_indicesVertices[_index * 3 + 1]] - _vertices[_indicesVertices[_index * 3 + 0]],
            _vertices[_indicesVertices[_index * 3 + 2]] - _vertices[_indicesVertices[_index * 3 + 0]]);
        _normalTriOut.Normalize();
        return _normalTriOut;
    }

    /// <summary>
    /// Returns each triangle with at least one vertex inside the box; a triangle sharing an edge
    /// with the tested one has two vertices on it, so it always falls within the padded box. The
    /// scan covers the whole mesh on each call, so FindTriangleNeighbor's total work grows with the
    /// square of the triangle count.
    /// </summary>
    private int[] GetTrianglesInAABB(Vector3 _min, Vector3 _max)
    {
        Bounds _boundsAABB = new Bounds { min = _min, max = _max };
        BBList<int> _indicesTrianglesInAABB = new BBList<int>();
        for (int i = 0; i < m_sourceMeshShapeTriangles.Length / 3; i++)
        {
            bool _bInAABB = false;
            for (int j = 0; j < 3; j++)
            {
                int _indexTriVertex = m_sourceMeshShapeTriangles[i * 3 + j];
                if (_boundsAABB.Contains(m_sourceMeshShapeVertices[_indexTriVertex]))
                {
                    _bInAABB = true;
                    break;
                }
            }
            if (_bInAABB)
            {
                _indicesTrianglesInAABB.Add(i);
            }
        }
        return _indicesTrianglesInAABB.ToArray();
    }

    /// <summary>
    /// Returns the internal array itself, or null if FindTriangleNeighbor has not run.
    /// </summary>
    public TriangleNeighbor[] GetNeighbor()
    {
        return m_neighbor;
    }

    /// <summary>
    /// Slot value for an edge whose link was removed in a conflict; it equals the constructor's
    /// no-neighbour value, so both read as free.
    /// </summary>
    public const int PopTriangleNeighborIndexInvalid = -1;


    /// <summary>
    /// Requires Init first. Each pair of non-degenerate triangles is examined once, from its
    /// lower-numbered side, and every link is written on both triangles together.
    /// </summary>
    public void FindTriangleNeighbor()
    {
        //init
        m_neighbor = new TriangleNeighbor[m_sourceMeshShapeTriangles.Length];
        // The array length equals the index count, three times the triangle count; only entries
        // below Length/3 ever receive links, and the rest keep -1.
        for (int i = 0; i < m_neighbor.Length; ++i)
        {
            m_neighbor[i] = new TriangleNeighbor();
        }

        int[] _shapeTriangles = m_sourceMeshShapeTriangles;
        Vector3[] _vertices = m_sourceMeshShapeVertices;
        // An empty mesh leaves an empty neighbour array.
        if (_shapeTriangles.Length == 0)
        {
            return;
        }
        //pour chaque triangle
        for (uint i = 0x00; i < m_sourceMeshShapeTriangles.Length / 3; ++i)
        {
            //vertex indexes du triangle a tester
            int _v0 = _shapeTriangles[i * 3 + 0];
            int _v1 = _shapeTriangles[i * 3 + 1];
            int _v2 = _shapeTriangles[i * 3 + 2];
            // Degenerate triangles are never linked, from either side, so their slots stay -1.
            if (TriangleIsDegenerate(3 * (int)i))
            {
                continue;
            }

            //box aabb pour trianages qui sont peut etre voisins
            Vector3 _v0Pos = _vertices[_v0];
            Vector3 _v1Pos = _vertices[_v1];
            Vector3 _v2Pos = _vertices[_v2];
            Vector3 _min = Vector3.Min(_v0Pos, Vector3.Min(_v1Pos, _v2Pos));
            Vector3 _max = Vector3.Max(_v0Pos, Vector3.Max(_v1Pos, _v2Pos));
            // Padding by 0.01 on each axis keeps the vertices of a touching triangle inside the
            // box even when they match only within TrianglesAreAttached's distance tolerance.
            _min += new Vector3(-0.01f, -0.01f, -0.01f);
            _max += new Vector3(0.01f, 0.01f, 0.01f);
            int[] _trianglesInAABB = GetTrianglesInAABB(_min, _max);
            for (uint j = 0x00; j < _trianglesInAABB.Length; ++j)
            {
                int _indexTri = _trianglesInAABB[j];
                // The _indexTri > i test handles each pair once, from its lower-numbered triangle.
                if (_indexTri > i && !TriangleIsDegenerate(3 * _indexTri))
                {
                    int _indexEdgeTriCur;
                    int _indexEdgeTriAttached;
                    if (TrianglesAreAttached(3 * (int)i, 3 * _indexTri, out _indexEdgeTriCur, out _indexEdgeTriAttached))
                    {
                        // Both edges free means a plain two-triangle edge, linked directly; a slot
                        // cleared by an earlier conflict also holds -1 and counts as free here.
                        if (m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] == -1 &&
                           m_neighbor[i].m_indicesTriangles[_indexEdgeTriCur] == -1)
                        {
                            // Writing a slot also clears its flag bit, so an edge that lost
                            // earlier becomes live again.
                            m_neighbor[i].m_indicesTriangles[_indexEdgeTriCur] = _indexTri;
                            m_neighbor[i].m_flag &= ~(0x01 << _indexEdgeTriCur);
                            m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] = (int)i;
                            m_neighbor[_indexTri].m_flag &= ~(0x01 << _indexEdgeTriAttached);
                        }
                        else
                        {
                            // The edge is already taken, so a third triangle meets it. The
                            // existing partner, and which of its edges points back, is read from
                            // i's side if i's slot is a live link, otherwise from _indexTri's
                            // side.
                            int _indexTriAlreayCreated = m_neighbor[(int)i].m_indicesTriangles[_indexEdgeTriCur];
                            int _indexEdgeTri2AlreadyCreated;
                            if (((m_neighbor[(int)i].m_flag & (0x01 << _indexEdgeTriCur)) == 0) &&
                                _indexTriAlreayCreated != PopTriangleNeighborIndexInvalid)
                            {
                                //exist already
                                if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x00] == i)
                                {
                                    _indexEdgeTri2AlreadyCreated = 0;
                                }
                                else if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x01] == i)
                                {
                                    _indexEdgeTri2AlreadyCreated = 1;
                                }
                                else if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x02] == i)
                                {
                                    _indexEdgeTri2AlreadyCreated = 2;
                                }
                                else
                                {
                                    //should not happen
                                    continue;
                                }
                            }
                            else
                            {
                                // _indexTri already lost this edge in an earlier contest, so the
                                // pair is left unchanged.
                                if ((m_neighbor[_indexTri].m_flag & (0x01 << _indexEdgeTriAttached)) != 0)
                                {
                                    continue;
                                }
                                _indexTriAlreayCreated = m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached];
                                if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x00] == _indexTri)
                                {
                                    _indexEdgeTri2AlreadyCreated = 0;
                                }
                                else if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x01] == _indexTri)
                                {
                                    _indexEdgeTri2AlreadyCreated = 1;
                                }
                                else if (m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[0x02] == _indexTri)
                                {
                                    _indexEdgeTri2AlreadyCreated = 2;
                                }
                                else
                                {
                                    //should not happen
                                    continue;
                                }
                            }

                            //compute wich triangle are adjacent
                            Vector3 _t0Normal = GetNormalTriangle((int)i);
                            // t0, t1 and t2 are the normals of i, _indexTri and the existing
                            // partner; each pair of them is scored below.
                            Vector3 _t1Normal = GetNormalTriangle(_indexTri);
                            Vector3 _t2Normal = GetNormalTriangle(_indexTriAlreayCreated);

                            // The sqrMagnitude tests below treat a cross product too short to
                            // normalise as parallel normals.
                            Vector3 _cross0 = Vector3.Cross(_t0Normal, _t1Normal);
                            _cross0.Normalize();
                            Vector3 _cross1 = Vector3.Cross(_t1Normal, _t2Normal);
                            _cross1.Normalize();
                            Vector3 _cross2 = Vector3.Cross(_t2Normal, _t0Normal);
                            _cross2.Normalize();

                            float _fAngleOrigin = 0.00f;
                            if (_cross0.sqrMagnitude > 0.00001f)
                            {
                                // Because the axis is the pair's own cross product, the signed
                                // angle is never negative, so each score is π plus the angle
                                // between the normals, in [π, 2π]. For example, coplanar
                                // same-facing normals score π and perpendicular ones score 3π/2.
                                _fAngleOrigin = GetAngle(_t0Normal, _t1Normal, _cross0) + Mathf.PI;
                            }
                            else
                            {
                                // Parallel normals score π when they face the same way and 2π when
                                // opposite, matching the Acos results at the two ends of the
                                // range.
                                _fAngleOrigin = Vector3.Dot(_t0Normal, _t1Normal) > 0.00f ? Mathf.PI : Mathf.PI * 2.00f;
                            }

                            float _fAngleT0 = 0.00f;
                            if (_cross1.sqrMagnitude > 0.00001f)
                            {
                                _fAngleT0 = GetAngle(_t1Normal, _t2Normal, _cross1) + Mathf.PI;
                            }
                            else
                            {
                                _fAngleT0 = Vector3.Dot(_t1Normal, _t2Normal) > 0.00f ? Mathf.PI : Mathf.PI * 2.00f;
                            }
                            float _fAngleT1 = 0.00f;
                            if (_cross2.sqrMagnitude > 0.00001f)
                            {
                                _fAngleT1 = GetAngle(_t2Normal, _t0Normal, _cross2) + Mathf.PI;
                            }
                            else
                            {
                                _fAngleT1 = Vector3.Dot(_t2Normal, _t0Normal) > 0.00f ? Mathf.PI : Mathf.PI * 2.00f;
                            }

                            //create connection same orientation smallest angle from origin
                            if (_fAngleOrigin < _fAngleT0)
                            {
                                // The lowest-scoring pair, with the most closely aligned normals,
                                // keeps the edge; the third triangle's slot is set to
                                // PopTriangleNeighborIndexInvalid and its flag bit is set. If
                                // _fAngleOrigin equals _fAngleT1, the tie falls to the next branch
                                // and i links with the existing partner.
                                if (_fAngleOrigin < _fAngleT1)
                                {
                                    m_neighbor[i].m_indicesTriangles[_indexEdgeTriCur] = _indexTri;
                                    m_neighbor[i].m_flag &= ~(0x01 << _indexEdgeTriCur);
                                    m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] = (int)i;
                                    m_neighbor[_indexTri].m_flag &= ~(0x01 << _indexEdgeTriAttached);

                                    m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[_indexEdgeTri2AlreadyCreated] = PopTriangleNeighborIndexInvalid;
                                    m_neighbor[_indexTriAlreayCreated].m_flag |= (0x01 << _indexEdgeTri2AlreadyCreated);
                                }
                                else
                                {
                                    // _fAngleT1 (existing partner with i) is not above
                                    // _fAngleOrigin, so i takes the existing partner and _indexTri
                                    // loses its edge.
                                    m_neighbor[i].m_indicesTriangles[_indexEdgeTriCur] = _indexTriAlreayCreated;
                                    m_neighbor[i].m_flag &= ~(0x01 << _indexEdgeTriCur);
                                    m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[_indexEdgeTri2AlreadyCreated] = (int)i;
                                    m_neighbor[_indexTriAlreayCreated].m_flag &= ~(0x01 << _indexEdgeTri2AlreadyCreated);

                                    m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] = PopTriangleNeighborIndexInvalid;
                                    m_neighbor[_indexTri].m_flag |= (0x01 << _indexEdgeTriAttached);
                                }
                            }
                            else if (_fAngleT0 < _fAngleT1)
                            {
                                // _fAngleT0 (_indexTri with the existing partner) is lowest, so
                                // those two link and i loses its edge.
                                m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] = _indexTriAlreayCreated;
                                m_neighbor[_indexTri].m_flag &= ~(0x01 << _indexEdgeTriAttached);
                                m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[_indexEdgeTri2AlreadyCreated] = _indexTri;
                                m_neighbor[_indexTriAlreayCreated].m_flag &= ~(0x01 << _indexEdgeTri2AlreadyCreated);

                                m_neighbor[(int)i].m_indicesTriangles[_indexEdgeTriCur] = PopTriangleNeighborIndexInvalid;
                                m_neighbor[(int)i].m_flag |= (0x01 << _indexEdgeTriCur);
                            }
                            else
                            {
                                // Reached when _fAngleT1 ≤ _fAngleT0 ≤ _fAngleOrigin, so i and the
                                // existing partner are linked and _indexTri loses its edge.
                                m_neighbor[_indexTriAlreayCreated].m_indicesTriangles[_indexEdgeTri2AlreadyCreated] = (int)i;
                                m_neighbor[_indexTriAlreayCreated].m_flag &= ~(0x01 << _indexEdgeTri2AlreadyCreated);
                                m_neighbor[(int)i].m_indicesTriangles[_indexEdgeTriCur] = _indexTriAlreayCreated;
                                m_neighbor[(int)i].m_flag &= ~(0x01 << _indexEdgeTriCur);

                                m_neighbor[_indexTri].m_indicesTriangles[_indexEdgeTriAttached] = PopTriangleNeighborIndexInvalid;
                                m_neighbor[_indexTri].m_flag |= (0x01 << _indexEdgeTriAttached);
                            }
                        }
                    }
                }
            }
        }

        //reset flags
        for (uint i = 0x00; i < m_neighbor.Length; ++i)
        {
            // Flags only steer conflicts within this pass.
            m_neighbor[i].m_flag = 0x00;
        }
    }

    /// <summary>
    /// Takes index offsets (3 × triangle number). _indicesAttached[i] records which vertex of the
    /// second triangle matches vertex i of the first, by equal index or by squared distance under
    /// 1e-5; a later match overwrites an earlier one.
    /// </summary>
    private bool TrianglesAreAttached(int _indicesVerticesTri0, int _indicesVerticesTri1, out int _indexEdgeTri0, out int _indexEdgeTri1)
    {
        _indexEdgeTri0 = 0x00;
        _indexEdgeTri1 = 0x00;

        int[] _indicesAttached = new int[3];
        _indicesAttached[0x00] = _indicesAttached[0x01] = _indicesAttached[2] = -1;

        int[] _indicesVertex = m_sourceMeshShapeTriangles;
        for (int i = 0x00; i < 0x03; ++i)
        {
            for (int j = 0x00; j < 0x03; ++j)
            {
                if (_indicesVertex[_indicesVerticesTri0 + i] == _indicesVertex[_indicesVerticesTri1 + j])
                {
                    _indicesAttached[i] = j;
                }
                else
                {
                    Vector3[] _vertices = m_sourceMeshShapeVertices;
                    Vector3 _v0 = _vertices[_indicesVertex[_indicesVerticesTri0 + i]];
                    Vector3 _v1 = _vertices[_indicesVertex[_indicesVerticesTri1 + j]];
                    if (Vector3.SqrMagnitude(_v0 - _v1) < 1.0E-5f)
                    {
                        _indicesAttached[i] = j;
                    }
                }
            }
        }
        // Two distinct matches form a shared edge, and each edge number is the vertex left out,
        // computed as 3 minus the two matched positions since 0+1+2=3. For example, first-triangle
        // vertices 0 and 1 matching second-triangle vertices 2 and 0 give edges 2 and 1.
        if (_indicesAttached[0x00] != -1 && _indicesAttached[0x01] != -1 && _indicesAttached[0x00] != _indicesAttached[0x01])
        {
            _indexEdgeTri0 = 2;
            _indexEdgeTri1 = 3 - _indicesAttached[0x00] - _indicesAttached[0x01];
            return true;
        }
        else if (_indicesAttached[0x00] != -1 && _indicesAttached[2] != -1 && _indicesAttached[0x00] != _indicesAttached[2])
        {
            _indexEdgeTri0 = 1;
            _indexEdgeTri1 = 3 - _indicesAttached[0x00] - _indicesAttached[2];
            return true;
        }
        else if (_indicesAttached[0x01] != -1 && _indicesAttached[2] != -1 && _indicesAttached[0x01] != _indicesAttached[2])
        {
            _indexEdgeTri0 = 0;
            _indexEdgeTri1 = 3 - _indicesAttached[0x01] - _indicesAttached[2];
            return true;
        }
        // Fewer than two distinct matched vertices means at most a shared corner, so no shared
        // edge.
        return false;
    }

    /// <summary>
    /// Takes an index offset. A triangle counts as degenerate if it repeats a vertex index, has two
    /// corners closer than 1e-5, or has collinear corners.
    /// </summary>
    private bool TriangleIsDegenerate(int _indicesVerticesTri)
    {
        int[] _indicesVertices = new int[3];
        _indicesVertices[0] = m_sourceMeshShapeTriangles[_indicesVerticesTri + 0];
        _indicesVertices[1] = m_sourceMeshShapeTriangles[_indicesVerticesTri + 1];
        _indicesVertices[2] = m_sourceMeshShapeTriangles[_indicesVerticesTri + 2];
        if ((_indicesVertices[0] == _indicesVertices[1]) ||
            (_indicesVertices[0] == _indicesVertices[2]) ||
            (_indicesVertices[1] == _indicesVertices[2]))
        {
            return true;
        }
        Vector3[] _vertices = m_sourceMeshShapeVertices;
        Vector3 v0 = _vertices[_indicesVertices[0]];
        Vector3 v1 = _vertices[_indicesVertices[1]];
        Vector3 v2 = _vertices[_indicesVertices[2]];
        if ((Vector3.Distance(v0, v2) < 1e-5f) ||
            (Vector3.Distance(v0, v1) < 1e-5f) ||
            (Vector3.Distance(v1, v2) < 1e-5f))
        {
            return true;
        }
        // Collinearity test: the unit directions v0→v2 and v1→v2 must both be nearly parallel to
        // v0→v1; e.g. (0,0,0), (1,0,0), (2,0,0) gives both dots equal to 1, so the triangle is
        // degenerate.
        Vector3 _v01 = (v1 - v0).normalized;
        Vector3 _v02 = (v2 - v0).normalized;
        Vector3 _v12 = (v2 - v1).normalized;
        float _pDotProduct = Vector3.Dot(_v01, _v02);
        float _pDotProduct2 = Vector3.Dot(_v01, _v12);

        return (Mathf.Abs(_pDotProduct) > 0.9999f && Mathf.Abs(_pDotProduct2) > 0.9999f);
    }


    /// <summary>
    /// Must run before FindTriangleNeighbor or any other member that reads the mesh arrays.
    /// </summary>
    public void Init(Mesh _meshShape)
    {
        m_sourceMeshShapeTriangles = _meshShape.triangles;
        m_sourceMeshShapeVertices = _meshShape.vertices;
    }

    /// <summary>
    /// Filled by FindTriangleNeighbor and returned by GetNeighbor.
    /// </summary>
    private TriangleNeighbor[] m_neighbor;
    private int[] m_sourceMeshShapeTriangles;
    private Vector3[] m_sourceMeshShapeVertices;
}
