using UnityEngine;

/// <summary>
/// Decides which triangles and edges count as navigation edges, from how each triangle normal lines
/// up with the up vector.
/// </summary>
public class EdgeFilter
{
    /// <summary>
    /// Cosine of 45 degrees: a normal within about 45 degrees of up is treated as ground.
    /// </summary>
    private const float DEFAULT_SLOPE_COS_ANGLE = 0.707f;
    private const float DEFAULT_WALL_ANGLE = 22.5f * Mathf.Deg2Rad;
    private const float DEFAULT_MIN_Z_DIFF_ANGLE = 15.0f * Mathf.Deg2Rad;
    private const float popRad45 = 45.0f * Mathf.Deg2Rad;

    /// <summary>
    /// Up is +Z here, not Unity's +Y, so the input normals must be in a Z-up frame.
    /// </summary>
    public Vector3 UpVector = Vector3.forward;

    private float m_SlopeCosAngle = DEFAULT_SLOPE_COS_ANGLE;
    private float m_WallAngle = DEFAULT_WALL_ANGLE;
    private float m_MinZDiffAngle = DEFAULT_MIN_Z_DIFF_ANGLE;

    private SFlagsFilter FlagsFilter = new SFlagsFilter();

    #region Serie des fonctions communes d'accessors
    private void SetSlopeCosAngle(float value)
    {
        m_SlopeCosAngle = value;
    }

    private float GetSlopeCosAngle()
    {
        return m_SlopeCosAngle;
    }

    private float GetMinZDiffAngle()
    {
        return m_MinZDiffAngle;
    }

    public Vector3 GetBaseK()
    {
        return UpVector;
    }


    #region Serie des fonctions communes aux callback
    private float GetSlopeAngle_Callback()
    {
        return Mathf.Acos(GetSlopeCosAngle());
    }

    private void SetSlopeAngle_Callback(float value)
    {
        SetSlopeCosAngle(Mathf.Cos(value));
    }
    #endregion Serie des fonctions communes aux callback
    #endregion Serie des fonctions communes d'accessors


    /// <summary>
    /// Accept triangle
    /// </summary>
    /// <param name="normalTriangle">Normal of the triangle</param>
    /// <return>true if the triangle is accepted</return>
    public bool AcceptTriangle(Vector3 normalTriangle)
    {
        float normalDot = Vector3.Dot(normalTriangle, GetBaseK());

        // The absolute dot value counts down-facing normals as ground too.
        if (Mathf.Abs(normalDot) > m_SlopeCosAngle) //Normal of the ground
        {
            if (FlagsFilter.m_EdgeWallGround || FlagsFilter.m_EdgeGroundVoid || FlagsFilter.m_EdgeGroundCeiling)
            {
                return true;
            }
        }
        else if (Mathf.Abs(normalDot) < -m_SlopeCosAngle) //Normal of the ceillings
        {
            if (FlagsFilter.m_EdgeWallCeiling || FlagsFilter.m_EdgeCeilingVoid || FlagsFilter.m_EdgeGroundCeiling)
            {
                return true;
            }
        }
        else             //Normal of the wall
        {
            if (FlagsFilter.m_EdgeWallWall || FlagsFilter.m_EdgeWallGround || FlagsFilter.m_EdgeWallCeiling ||
               FlagsFilter.m_EdgeWallVoid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Try to determine whether the difference of Z from two triangle normals is enough. 
    /// This function is used to make bumps shorter.
    /// </summary>
    /// <param name="normal0">Normal of the first triangle</param>
    /// <param name="normal1">Normal of the second triangle</param>
    /// <param name="cosAngleWithZ0">Cos of the angle between the normal0 and Z axis</param>
    /// <param name="cosAngleWithZ1">Cos of the angle between the normal1 and Z axis</param>
    /// <return>Whether the difference of Z is enough.</return>
    private bool IsZUpEnoughDiff(Vector3 normal0, Vector3 normal1, float cosAngleWithZ0, float cosAngleWithZ1)
    {
        // The dot is clamped to [0,1] so Acos is given a valid input; normals more than 90 degrees
        // apart clamp to 0, giving 90 degrees, and skip the height test.
        if (Mathf.Acos(Vector3.Dot(normal0, normal1).Clamp(0.0f, 1.0f)) <
            popRad45)     //Does it seem sufficient to avoid angles more than 90 degrees
        {
            float rad0 = Mathf.Acos(cosAngleWithZ0);
            float rad1 = Mathf.Acos(cosAngleWithZ1);

            // Under 15 degrees of tilt change between two close normals the edge is rejected,
            // which shortens low bumps.
            if (Mathf.Abs(rad1 - rad0) < GetMinZDiffAngle())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Accept edges
    /// </summary>
    /// <param name="normal0">Normal of the first triangle</param>
    /// <param name="normal1">Normal of the second triangle</param>
    /// <return>true if the edge is accepted</return>
    public bool AcceptEdge(Vector3 normal0, Vector3 normal1)
    {
        float normalDot0 = Vector3.Dot(normal0, GetBaseK());
        float normalDot1 = Vector3.Dot(normal1, GetBaseK());

        // Rounding can push a dot of unit vectors slightly past one; clamping keeps the Acos calls
        // in IsZUpEnoughDiff valid.
        normalDot0 = normalDot0.Clamp(-1.0f, 1.0f);
        normalDot1 = normalDot1.Clamp(-1.0f, 1.0f);

        // Only the first normal picks the category, so swapping the two normals can change the
        // result.
        if (normalDot0 > m_SlopeCosAngle)    //Normal of the ground
        {
            if (FlagsFilter.m_EdgeWallGround && Mathf.Abs(normalDot1) < m_SlopeCosAngle)
            {
                if (IsZUpEnoughDiff(normal0, normal1, normalDot0, normalDot1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FlagsFilter.m_EdgeGroundCeiling && normalDot1 < -m_SlopeCosAngle)
            {
                return true;
            }
        }
        else if (normalDot0 < -m_SlopeCosAngle)  //Normal of the ceillings
        {
            if (FlagsFilter.m_EdgeWallCeiling && Mathf.Abs(normalDot1) < m_SlopeCosAngle)
            {
                if (IsZUpEnoughDiff(normal0, normal1, normalDot0, normalDot1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FlagsFilter.m_EdgeGroundCeiling && normalDot1 > +m_SlopeCosAngle)
            {
                return true;
            }
        }
        else         //Normal of the wall
        {
            if (FlagsFilter.m_EdgeWallWall && Mathf.Abs(normalDot1) < m_SlopeCosAngle)
            {
                Vector3 edge = Vector3.Cross(normal0, normal1);
                float fAngle;

                // Near-parallel normals have no usable edge direction, so the angle is set to zero
                // and the wall-wall test fails.
                if (edge.sqrMagnitude < Vector3.kEpsilon)
                {
                    fAngle = 0.0f;
                }
                else
                {
                    edge.Normalize();
                    fAngle = TrianglesNeighbor.GetAngle(normal0, normal1, edge);
                }


                // Two walls are kept only when they fold by more than 22.5 degrees.
                if (Mathf.Abs(fAngle) > m_WallAngle)
                {
                    return true;
                }
            }

            // A wall-wall pair that fails the fold test still comes here, but it cannot also match
            // the ground or ceiling tests.
            if (FlagsFilter.m_EdgeWallGround && normalDot1 > +m_SlopeCosAngle)
            {
                if (IsZUpEnoughDiff(normal0, normal1, normalDot0, normalDot1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FlagsFilter.m_EdgeWallCeiling && normalDot1 < -m_SlopeCosAngle)
            {
                if (IsZUpEnoughDiff(normal0, normal1, normalDot0, normalDot1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Accept edges
    /// </summary>
    /// <param name="normal">Normal of the triangle</param>
    /// <return>true if the edge is accepted</return>
    public bool AcceptEdge(Vector3 normal)
    {
        // No absolute value here, so down-facing normals fall into the ceiling branch.
        float normalDot = Vector3.Dot(normal, GetBaseK());

        if (normalDot > m_SlopeCosAngle) //Normal of the ground
        {
            if (FlagsFilter.m_EdgeGroundVoid)
            {
                return true;
            }
        }
        else if (normalDot < -m_SlopeCosAngle) //Normal of the ceillings
        {
            if (FlagsFilter.m_EdgeCeilingVoid)
            {
                return true;
            }
        }
        else            //Normal of the wall
        {
            if (FlagsFilter.m_EdgeWallVoid)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Defaults keep only wall-ground and ground-ceiling edges.
	/// </summary>
	private class SFlagsFilter
	{
		/// We accept triangle-triangle edge on the wall
		public bool m_EdgeWallWall = false;
		/// We accept triangle-triangle adjacency between wall and ground
		public bool m_EdgeWallGround = true;
		/// We accept triangle-triangle adjacency between wall and ceiling
		public bool m_EdgeWallCeiling = false;
		/// We accept triangle-triangle adjacency between wall and void (edge of the NavMesh)
		public bool m_EdgeWallVoid = false;

		/// We accept triangle-triangle adjacency between ground and ceiling
		public bool m_EdgeGroundCeiling = true;
		/// We accept triangle-triangle adjacency between ground and void (edge of the NavMesh)
		public bool m_EdgeGroundVoid = false;

		/// We accept triangle-triangle adjacency between ceiling and void (edge of the NavMesh)
		public bool m_EdgeCeilingVoid = false;
	}
}
