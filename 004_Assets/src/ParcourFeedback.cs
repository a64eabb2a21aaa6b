/*
 * Draws a guide ribbon toward the predicted parkour move of the player, and fades it in and out.
 * Each Update it reads the prediction from the input handler singleton. If the prediction may be
 * shown, it smooths the two line ends toward the predicted start and end points and turns the
 * object to the camera's level forward. It then rebuilds a ribbon mesh along a cubic Bézier whose
 * shape depends on the interaction and link type. The mesh buffers are sized from LineSegments in
 * Start, so that value must stay fixed afterwards. The fade state lives in the material tint
 * alpha, and optional start and target decals follow the line ends.
 */
using UnityEngine;

using static Assets.Scripts.Mission.Motion.ParcourHelper;

/*
 * Displays a line for the given prediction.
 */
public class ParcourFeedback : MonoBehaviour {
    /// <summary>
    /// Full ribbon width in local units; each centre point gets two vertices, half this width to
    /// the left and to the right.
    /// </summary>
    public float LineWidth = 0.5f;

    /// <summary>
    /// With 32 segments there are 33 centre points, 66 vertices and 32 * 2 triangles, which is 192
    /// indices.
    /// </summary>
    public int LineSegments = 32;

    /// <summary>
    /// Added to the control-point height of the default arc, so a flat jump still bulges upward by
    /// this amount.
    /// </summary>
    public float     LineDefaultHeight   = 1.0f;
    /// <summary>
    /// Lift of the pass-over control points above the edge point the line crosses.
    /// </summary>
    public float     LineEdgeHeightOffset = 1.0f;
    /// <summary>
    /// Evaluated at each t as the blend from the Bézier arc (0) to the straight start-to-end
    /// segment (1).
    /// </summary>
    public AnimationCurve LineDefaultStraightCurve = new AnimationCurve();

    /// <summary>
    /// Used when the drop from start to end exceeds Acrobatics.JumpMaxFallHeightNoDamage.
    /// </summary>
    public Color FallDamageColor = Color.Lerp(Color.red, Color.white, 0.25f);
    public Color NoFallDamageColor = Color.white;

    /// <summary>
    /// Raises the smoothed start point above the predicted start.
    /// </summary>
    public float LineStartHeight    = 0.25f;
    /// <summary>
    /// Subtracted along StartDirection, so the default of -0.4 moves the start 0.4 forward.
    /// </summary>
    public float LineStartOffset    = -0.4f;
    /// <summary>
    /// Smoothing per frame is FrameTime / (FrameTime + damping); at 1/60 s this gives about 0.4 of
    /// the remaining gap per frame.
    /// </summary>
    public float LineStartDamping   = 0.025f;

    public float LineEndHeight      = 0.0f;
    /// <summary>
    /// Subtracted along StartDirection, so the default pulls the end 0.4 back toward the player.
    /// </summary>
    public float LineEndOffset      = 0.4f;
    /// <summary>
    /// At 1/60 s this gives about 0.0167 / 0.2167 ≈ 0.077 of the gap per frame, so the end trails
    /// more than the start.
    /// </summary>
    public float LineEndDamping     = 0.2f;
    /// <summary>
    /// Optional decals; a null transform is skipped when showing and when hiding.
    /// </summary>
    public Transform StartTransform;
    public Transform TargetTransform;

    /// <summary>
    /// Length the climb curve's lead-in point sits behind LineStart along CurrentDirection.
    /// </summary>
    public float ClimbLineTailApproachLength = 2.0f;
    public float ClimbLineTailFacingLength = 1.0f;
    /// <summary>
    /// Scales the lead direction into the second Bézier control point of the climb line.
    /// </summary>
    public float ClimbLineBezierStrength = 1.0f;
    /// <summary>
    /// When set, it replaces the Bézier height of the climb line with a rise profile from climb
    /// start to climb end.
    /// </summary>
    public AnimationCurve ClimbLinkHeightCurve;

    /// <summary>
    /// Distances that pull the pass-over start back along CurrentDirection and StartDirection; the
    /// end lengths are negated, so -0.4 moves the end 0.4 forward.
    /// </summary>
    public float RunPassOverLineStartApproachLength = 0.7f;
    public float RunPassOverLineStartFacingLength   = 0.3f;
    public float RunPassOverLineEndApproachLength   = -0.4f;
    public float RunPassOverLineEndFacingLength     = 0.0f;

    public float RunPassOverDownLineStartApproachLength = 0.7f;
    public float RunPassOverDownLineStartFacingLength   = 0.3f;
    public float RunPassOverDownLineEndApproachLength   = -0.4f;

    /// <summary>
    /// Per unit of edge height above the end, the control points are raised by this fraction.
    /// </summary>
    public float RunPassOverDownLineHeightOffsetMultiplier   = 0.2f;
    /// <summary>
    /// Per unit of edge height above LineStart, the end approach shift grows by this fraction.
    /// </summary>
    public float RunPassOverDownLineEndFacingOffsetMultiplier   = 0.2f;

    public float RunPassOverDownLineEndFacingLength = 0.0f;

    /// <summary>
    /// Beyond this distance from the move start, the alpha cap drops to zero.
    /// </summary>
    public float LineDisplayDistance    = 10f;
    /// <summary>
    /// Shapes the distance fade; at distance 5 of 10 with power 2 the factor is 1 - 0.25 = 0.75, so
    /// the alpha cap is 0.6.
    /// </summary>
    public float LineDisplayPow         = 2f;

    /// <summary>
    /// Alpha change per second, both when fading in and when fading out.
    /// </summary>
    public float LineFadeSpeed = 2f;

    /// <summary>
    /// Shows the line even when the prediction has no interaction; the interactions that
    /// ShouldDisplayLine excludes stay hidden.
    /// </summary>
    public bool AlwaysAddLine;

    /// <summary>
    /// World-space smoothed ends; they keep their value between frames as the source of the next
    /// Lerp.
    /// </summary>
    public Vector3 LineStart;
    public Vector3 LineEnd;
    private Renderer m_renderer;
 
    private MeshFilter m_meshFilter;

    /// <summary>
    /// Interaction shown last frame; a change snaps the ends instead of smoothing them. Hiding sets
    /// it to Invalid, and a shown line is never Invalid, so the first shown frame always snaps.
    /// </summary>
    private EEnvironmentInteraction m_lastInteraction;
    /// <summary>
    /// Link type of the last shown prediction; hiding resets it to the cast value -1.
    /// </summary>
    private eLinkType m_lastLinkType = (eLinkType)(-1);
    
    /// <summary>
    /// Reused per frame: vertex 2i is the left edge and 2i+1 the right edge of centre point i.
    /// </summary>
    private Vector3[] m_vertices;
    private Vector2[] m_uv;
    private Vector2[] m_uv2;
    private Color32[] m_colors32;
    private Vector3[] m_normals;
    private Vector4[] m_tangents;
    private int[] m_indices;


    /// <summary>
    /// Cached ID of the _TintColor shader property, whose alpha carries the fade state.
    /// </summary>
    private int m_propTintColorId;

    /// <summary>
    /// Refreshed every Update; null means nothing is shown.
    /// </summary>
    private ParcourPrediction m_prediction;

    void Start()
    {
        m_renderer = GetComponent<Renderer>();
        m_propTintColorId = Shader.PropertyToID("_TintColor");
        m_meshFilter = GetComponent<MeshFilter>();
        // The mesh asset is copied so that rewriting vertices each frame touches only this
        // object's mesh. MarkDynamic hints that it changes often.
        m_meshFilter.sharedMesh = Instantiate(m_meshFilter.sharedMesh);
        m_meshFilter.sharedMesh.MarkDynamic();

        int vertexCount = (LineSegments + 1) * 2;
        m_vertices = new Vector3[vertexCount];
        m_uv = new Vector2[vertexCount];
        m_uv2 = new Vector2[vertexCount];
        m_colors32 = new Color32[vertexCount];
        m_normals = new Vector3[vertexCount];
        m_tangents = new Vector4[vertexCount];
        m_indices = new int[LineSegments * 2 * 3];
        
        // Normals, tangents and colours are constant, so they are set once here; the builders only
        // rewrite the vertices, UVs and indices.
        for (int i = 0; i <= LineSegments; i++)
        {
            m_normals[i * 2] = Vector3.up;
            m_normals[i * 2 + 1] = Vector3.up;
            m_tangents[i * 2] = Vector3.right;
            m_tangents[i * 2 + 1] = Vector3.right;
            m_colors32[i * 2] = new Color32(1, 1, 1, 1);
            m_colors32[i * 2 + 1] = new Color32(1, 1, 1, 1);
        }

        // Gives the mesh valid geometry, a line one unit forward, before the first Update.
        BuildDefaultLine(Vector3.forward);
    }

    void OnDestroy()
    {
        // Reading renderer.material makes a per-renderer copy, which is destroyed here together
        // with this object.
        Destroy(m_renderer.material);
    }


    /// <summary>
    /// A line needs a prediction that has an interaction (or AlwaysAddLine), and the interaction
    /// must not be Rebound, Invalid or Hotspot.
    /// </summary>
    public bool ShouldDisplayLine()
    {
        return m_prediction != null 
            && (m_prediction.HasInteraction || AlwaysAddLine) 
				&& m_prediction.Interaction != EEnvironmentInteraction.Rebound
				&& m_prediction.Interaction != EEnvironmentInteraction.Invalid
				&& m_prediction.Interaction != EEnvironmentInteraction.Hotspot;
    }

    /// <summary>
    /// The target decal is limited to jumps forward, jumps down and links, under the same
    /// interaction rule as the line.
    /// </summary>
    private bool ShouldDisplayTargetDecal()
    {
        return m_prediction != null
            && (m_prediction.HasInteraction || AlwaysAddLine)
            && (m_prediction.Interaction == EEnvironmentInteraction.JumpForward 
             || m_prediction.Interaction == EEnvironmentInteraction.JumpDown 
             || m_prediction.Interaction == EEnvironmentInteraction.Link);
    }

	/***************************************
	 * Update
	 **************************************/
    public void Update()
    {
        m_prediction = AcierInputHandler.Instance.ParcourPrediction;

        if (ShouldDisplayLine())
        {
            ShowLineUpdate();

            // Recorded after ShowLineUpdate, so UpdateLineEnds compares the new interaction with
            // the one shown on the previous frame.
            m_lastInteraction = m_prediction.Interaction;
            m_lastLinkType = m_prediction.LinkType;
        }
        else
        {
            HideLineUpdate();
        }
    }

    private void UpdateLineEnds()
    {
        float startFactor = LogicMain.FrameTime / (LogicMain.FrameTime + LineStartDamping);
        float endFactor = LogicMain.FrameTime / (LogicMain.FrameTime + LineEndDamping);
        // Snaps both ends when the interaction changes. While CivilianCover stays active, the ends
        // snap every frame and follow the prediction exactly.
        if (m_lastInteraction != m_prediction.Interaction 
         || m_lastInteraction == EEnvironmentInteraction.CivilianCover)
        {
            startFactor = 1f;
            endFactor = 1f;
        }

        // Both offsets use StartDirection, so start and end shift along the same horizontal axis.
        Vector3 startPosition = m_prediction.StartPosition - m_prediction.StartDirection * LineStartOffset + Vector3.up * LineStartHeight;

        Vector3 endPosition = m_prediction.EndPosition - m_prediction.StartDirection * LineEndOffset + Vector3.up * LineEndHeight;

        LineStart = Vector3.Lerp(LineStart, startPosition, startFactor);
        LineEnd = Vector3.Lerp(LineEnd, endPosition, endFactor);
    }
    
    private void ShowLineUpdate()
    {
        UpdateLineEnds();

        // Position at line root
        transform.position = LineStart;
        // Only the camera's yaw is used: y is zeroed so the ribbon stays level and its width runs
        // across the view.
        Vector3 camDir = Camera.main.transform.forward;
        camDir.y = 0;
        transform.rotation = Quaternion.LookRotation(camDir);

        // Each Prepare method converts world points into this object's local space, because the
        // mesh is built in object space with LineStart as origin.
        switch (m_prediction.Interaction)
        {
            case EEnvironmentInteraction.Link:
                switch (m_prediction.LinkType)
                {
                    case eLinkType.ClimbLink:
                        PrepareClimbLine();
                        break;

                    case eLinkType.RunPassOverDown:
                        PrepareRunPassOverDownLine();
                        break;

                    case eLinkType.RunPassOver:
                        PrepareRunPassOverLine();
                        break;

                    case eLinkType.HurdleLink:
                        PrepareDefaultLine();
                        break;

                    default:
                        PrepareDefaultLine();
                        break;
                }
                break;

            case EEnvironmentInteraction.JumpForward:
            case EEnvironmentInteraction.JumpDown:
                PrepareDefaultLine();
                break;

            default:
                PrepareDefaultLine();
                break;
        }

        // Positive when the end is lower than the start; a rise gives a negative value and never
        // selects the damage colour.
        float fallDistance = m_prediction.StartPosition.y - m_prediction.EndPosition.y;
        Color baseCol = fallDistance > Acrobatics.JumpMaxFallHeightNoDamage ? FallDamageColor : NoFallDamageColor;
        Color col = m_renderer.material.GetColor (m_propTintColorId);
        float lineDistFactor = Mathf.Pow(Mathf.Clamp01(m_prediction.DistanceToStart / LineDisplayDistance), LineDisplayPow);
        lineDistFactor = 1.0f - lineDistFactor;



        // Alpha climbs by FrameTime * LineFadeSpeed but is capped at 0.8 times the distance
        // factor; e.g. 0.2 + 0.0167 * 2 ≈ 0.233, which stays under a 0.6 cap.
        baseCol.a = Mathf.Clamp01(Mathf.Min(col.a + LogicMain.FrameTime * LineFadeSpeed, lineDistFactor * 0.8f));
        m_renderer.material.SetColor(m_propTintColorId, baseCol);

        m_renderer.enabled = true;

        // Update decals
        if (StartTransform != null)
        {
            StartTransform.gameObject.SetActive (true);
            StartTransform.position = LineStart;
        }
        if (TargetTransform != null)
        {
            // Since alpha is capped at 0.8 times the distance factor, the target decal appears
            // only once that factor exceeds 0.625.
            TargetTransform.gameObject.SetActive (ShouldDisplayTargetDecal() && baseCol.a > 0.5f);
            TargetTransform.position = LineEnd;
        }
    }

    private void PrepareDefaultLine()
    {
        // The object rotation is yaw only, so the inverse rotation turns the world offset into
        // local space without any other change.
        BuildDefaultLine(Quaternion.Inverse(transform.rotation) * (LineEnd - LineStart));
    }

    private void PrepareRunPassOverLine()
    {
        // The start is pulled behind LineStart and the end is shifted by the negated end lengths.
        // The arc height comes from the closest point on the first climb-route edge to LineStart.
        BuildPassOverLine(
            transform.InverseTransformPoint(LineStart - (m_prediction.CurrentDirection * RunPassOverLineStartApproachLength + m_prediction.StartDirection * RunPassOverLineStartFacingLength)),
            transform.InverseTransformPoint(LineEnd + -(m_prediction.CurrentDirection * RunPassOverLineEndApproachLength + m_prediction.StartDirection * RunPassOverLineEndFacingLength)),
            transform.InverseTransformPoint(m_prediction.Link.ClimbRoute.ClimbRouteEntries[0].Edge.ClosestPoint(LineStart)));
    }

    private void PrepareRunPassOverDownLine()
    {
        Vector3 edgePoint = m_prediction.Link.ClimbRoute.ClimbRouteEntries[0].Edge.ClosestPoint(LineStart);
        // World height of the edge above LineStart; e.g. 1 with multiplier 0.2 makes the end term
        // -0.4 + 0.2 = -0.2, so the end moves 0.2 forward instead of 0.4.
        float offsetHeight = edgePoint.y - LineStart.y;
        BuildPassOverDownLine(
            transform.InverseTransformPoint(LineStart - (m_prediction.CurrentDirection * RunPassOverDownLineStartApproachLength + m_prediction.StartDirection * RunPassOverDownLineStartFacingLength)),
            transform.InverseTransformPoint(LineEnd + -(m_prediction.CurrentDirection * (RunPassOverDownLineEndApproachLength + offsetHeight * RunPassOverDownLineEndFacingOffsetMultiplier ) + m_prediction.StartDirection * RunPassOverDownLineEndFacingLength)),
            transform.InverseTransformPoint(edgePoint));
    }


    private void PrepareClimbLine()
    {
        // The lead-in point lies behind LineStart, so the curve runs from behind the player, bends
        // toward the climb start and ends at the climb end.
        BuildClimbLine(
            transform.InverseTransformPoint(LineStart - (m_prediction.CurrentDirection * ClimbLineTailApproachLength + m_prediction.StartDirection * ClimbLineTailFacingLength)), 
            transform.InverseTransformPoint (LineStart),
            transform.InverseTransformPoint (LineEnd),
            transform.InverseTransformDirection(m_prediction.CurrentDirection),
            transform.InverseTransformDirection(m_prediction.StartDirection));
    }


    private void HideLineUpdate()
    {
        if (StartTransform != null)
        {
            StartTransform.gameObject.SetActive(false);
        }
        if (TargetTransform != null)
        {
            TargetTransform.gameObject.SetActive(false);
        }
        
        Color col = m_renderer.material.GetColor(m_propTintColorId);
        // Fades out at the same rate it fades in, and only while ShouldDisplayLine is false.
        col.a = Mathf.Clamp01(col.a - LogicMain.FrameTime * LineFadeSpeed);
        m_renderer.material.SetColor(m_propTintColorId, col);
        
        // The renderer is turned off once alpha falls to 0.01 or below, so a faded line costs no
        // draw.
        m_renderer.enabled = col.a > 0.01f;

        // Mark line as free
        m_lastInteraction = EEnvironmentInteraction.Invalid;
        m_lastLinkType = (eLinkType)(-1);
    }

    private void BuildDefaultLine(Vector3 offset)
    {
        // The control height is half the rise (a drop adds nothing) plus LineDefaultHeight; offset
        // (0, 2, 4) gives height 2, p1 = (0, 2, 0) and p2 = (0, 2, 4).
        float height = Mathf.Max(offset.y * 0.5f, 0.0f) + LineDefaultHeight;
        Vector3 p1 = new Vector3(0f, height, 0f);
        Vector3 p2 = new Vector3(offset.x, height, offset.z);
        
        for (int i = 0; i <= LineSegments; i++)
        {
            float t  = (float)i / LineSegments;
            Vector3 p = CubicBezier(Vector3.zero, p1, p2, offset, t);
            Vector3 straight = Vector3.Lerp(Vector3.zero, offset, t);
            p = Vector3.Lerp(p, straight, LineDefaultStraightCurve.Evaluate(t));
            // Width is added along local x, which after the yaw toward the camera lies across the
            // view.
            m_vertices[i * 2] = p + Vector3.left * (LineWidth * 0.5f);
            m_vertices[i * 2 + 1] = p + Vector3.right * (LineWidth * 0.5f);
        }

        FinalizeMeshData();
    }

    private void BuildPassOverDownLine(Vector3 start, Vector3 end, Vector3 edgePoint)
    {
        // Edge height above the end in local space; e.g. edge.y 1 and end.y -1 give 2, and with
        // the defaults the height becomes 1 + 1 + 0.4 = 2.4.
        float offsetHeight = edgePoint.y - end.y;

        float height = edgePoint.y + LineEdgeHeightOffset + offsetHeight * RunPassOverDownLineHeightOffsetMultiplier;
        Vector3 p1 = new Vector3(start.x, height, start.z);
        Vector3 p2 = new Vector3(end.x, height, end.z);

        for (int i = 0; i <= LineSegments; i++)
        {
            float t = (float)i / LineSegments;
            Vector3 p = CubicBezier(start, p1, p2, end, t);
            m_vertices[i * 2] = p + Vector3.left * (LineWidth * 0.5f);
            m_vertices[i * 2 + 1] = p + Vector3.right * (LineWidth * 0.5f);
        }

        FinalizeMeshData();
    }

    private void BuildPassOverLine(Vector3 start, Vector3 end, Vector3 edgePoint)
    {
        // Both control points sit above the start and end at the lifted edge height, so the arc
        // crests over the edge.
        float height = edgePoint.y + LineEdgeHeightOffset;
        Vector3 p1 = new Vector3(start.x, height, start.z);
        Vector3 p2 = new Vector3(end.x, height, end.z);

        for (int i = 0; i <= LineSegments; i++)
        {
            float t  = (float)i / LineSegments;
            Vector3 p = CubicBezier(start, p1, p2, end, t);
            m_vertices[i * 2] = p + Vector3.left * (LineWidth * 0.5f);
            m_vertices[i * 2 + 1] = p + Vector3.right * (LineWidth * 0.5f);
        }

        FinalizeMeshData();
    }

    /// <summary>
    /// climbStart is a Bézier control point, so the curve bends toward it but passes through only
    /// leadStart and climbEnd.
    /// </summary>
    private void BuildClimbLine(Vector3 leadStart, Vector3 climbStart, Vector3 climbEnd, Vector3 leadDirection, Vector3 climbDirection)
    {
        for (int i = 0; i <= LineSegments; i++)
        {
            float t = (float)i / LineSegments;
            Vector3 p = CubicBezier(leadStart, leadStart + leadDirection * ClimbLineBezierStrength, climbStart, climbEnd, t);

            if (ClimbLinkHeightCurve != null)
            {
                // The height becomes climbStart.y + LineStartHeight plus the curve value times the
                // rise; a curve from 0 to 1 ends at climbEnd.y + LineStartHeight.
                p.y = climbStart.y + LineStartHeight + ClimbLinkHeightCurve.Evaluate (t) * (climbEnd.y - climbStart.y);
            }

            m_vertices[i * 2] = p + Vector3.left * (LineWidth * 0.5f);
            m_vertices[i * 2 + 1] = p + Vector3.right * (LineWidth * 0.5f);
        }

        FinalizeMeshData ();
    }

    /// <summary>
    /// UV x is -0.5 on the left edge and 0.5 on the right edge; UV y runs from 0 at the start to 1
    /// at the end. uv2 gets the same values.
    /// </summary>
    private void FinalizeMeshData()
    {
        for (int i = 0; i <= LineSegments; i++)
        {
            float l = (float)i / LineSegments;
            m_uv[i * 2].x = -0.5f; m_uv[i * 2].y = l;
            m_uv[i * 2 + 1].x = 0.5f; m_uv[i * 2 + 1].y = l;
            m_uv2[i * 2].x = -0.5f; m_uv2[i * 2].y = l;
            m_uv2[i * 2 + 1].x = 0.5f; m_uv2[i * 2 + 1].y = l;
        }

        for (int i = 0; i < LineSegments; i++)
        {
            // Each segment i becomes two triangles over vertices 2i to 2i+3: (2i, 2i+2, 2i+1) and
            // (2i+1, 2i+2, 2i+3).
            m_indices[i * 6] = i * 2;
            m_indices[i * 6 + 1] = i * 2 + 2;
            m_indices[i * 6 + 2] = i * 2 + 1;
            m_indices[i * 6 + 3] = i * 2 + 1;
            m_indices[i * 6 + 4] = i * 2 + 2;
            m_indices[i * 6 + 5] = i * 2 + 3;
        }

        if (m_meshFilter != null)
        {
            SetMeshData();
        }
    }

    private void SetMeshData()
    {
        Mesh mesh = m_meshFilter.sharedMesh;
        // Clears the old data before all arrays are reassigned; the arrays keep the same sizes
        // from Start onward.
        mesh.Clear();
        mesh.vertices = m_vertices;
        mesh.uv = m_uv;
        mesh.uv2 = m_uv2;
        mesh.normals = m_normals;
        mesh.tangents = m_tangents;
        mesh.colors32 = m_colors32;
        mesh.SetTriangles(m_indices, 0);
    }

    /// <summary>
    /// Bernstein form of a cubic Bézier: t = 0 returns p0 and t = 1 returns p3; at t = 0.5 the
    /// weights are 1/8, 3/8, 3/8 and 1/8.
    /// </summary>
    private static Vector3 CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float a = 1.0f - t;
        return p0 * (a * a * a) + p1 * (3.0f * a * a * t) + p2 * (3.0f * a * t * t) + p3 * (t * t * t);
    }

}
