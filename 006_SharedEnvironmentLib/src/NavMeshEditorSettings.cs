/*
 * Tuning values held on a scene component, grouped by name prefix: edge detection, climb routes,
 * off-mesh link generation, the nav mesh editor and gizmos. Every field is plain data with no
 * logic. Apart from DoNotRemove, the instance fields start at zero, false or null until set in the
 * inspector.
 */
using UnityEngine;

public class NavMeshEditorSettings : MonoBehaviour
{
    /// <summary>
    /// A serialized string whose default is the class name.
    /// </summary>
    public string DoNotRemove = "NavMeshEditorSettings";

    /// <summary>
    /// Static, so Unity does not serialize it; only SavedRevision is stored with the scene.
    /// </summary>
    public static int Revision = 42;

    public int SavedRevision;

    /// <summary>
    /// Shares its name with EdgeDetector.EdgeSearchRadius, which defaults to 5 and pads box queries
    /// by twice its value per axis. This class does not copy values between them.
    /// </summary>
    public float EdgeDetector_EdgeSearchRadius;

    /// <summary>
    /// EdgeDetector.MinEdgeLength, by contrast, defaults to 0.1 and drops shorter edges while the
    /// index is built.
    /// </summary>
    public float EdgeDetector_MinEdgeLength;

    public float ClimbRouteHelper_MinHeightAboveStart;

    public float ClimbRouteHelper_MaxHeightAboveEnd;

    public float ClimbRouteHelper_MaxForwardDistance;

    public float ClimbRouteHelper_MaxSideDistance;

    public float ClimbRouteHelper_MinOverhang;

    public float ClimbRouteHelper_MaxOverhang;

    public float ClimbRouteHelper_MaxEdgeYaw;

    public float ClimbRouteHelper_MaxEdgeRoll;

    public float ClimbRouteHelper_MaxSideReach;

    public float ClimbRouteHelper_MaxGroundReach;

    public float ClimbRouteHelper_MaxWallReach;

    public float ClimbRouteHelper_BestWallReach;

    public float ClimbRouteHelper_MinWallReach;

    /// <summary>
    /// ClimbRouteValues.HandSpacing, a separate static, holds 0.6.
    /// </summary>
    public float ClimbRouteHelper_HandSpacing;

    public float ClimbRouteHelper_MinClearRadius;

    public float ClimbRouteHelper_MaxEndHeight;

    public float ClimbRouteHelper_WeightDistanceFromEdge;

    public float ClimbRouteHelper_WeightGroundReach;

    public float ClimbRouteHelper_WeightWallReach;

    public float ClimbRouteHelper_WeightSideReach;

    public float ClimbRouteHelper_WeightHandSpacing;

    public float ClimbRouteHelper_WeightEndHeight;

    public float ClimbRouteHelper_WeightEndAngle;

    public float ClimbRouteHelper_WeightClearRadius;

    public Vector3 ClimbRouteHelper_LastEdgeOffset;

    public Vector3 ClimbRouteHelper_IntermediateEdgeOffset;

    public float OffMeshLinkGenerator_SampleDistance;

    public float OffMeshLinkGenerator_NavMeshSnapRadius;

    public float OffMeshLinkGenerator_MinSeparation;

    public float OffMeshLinkGenerator_MinPathStretch;

    public float OffMeshLinkGenerator_DistanceFromEdge;

    public bool OffMeshLinkGenerator_AutoAttachEdges;

    /// <summary>
    /// Iteration counts are ints, and no range is enforced here.
    /// </summary>
    public int OffMeshLinkGenerator_GenerateIterations;

    public float OffMeshLinkGenerator_MinLinkQuality;

    public bool OffMeshLinkGenerator_OptimizeEnabled;

    public int OffMeshLinkGenerator_OptimizeIterations;

    public float OffMeshLinkGenerator_OptimizeSearchRadius;

    public bool OffMeshLinkGenerator_ClimbEnabled;

    public bool OffMeshLinkGenerator_RunPassOverEnabled;

    public float OffMeshLinkGenerator_RunPassOverMinObstacleHeight;

    public float OffMeshLinkGenerator_RunPassOverMaxObstacleHeight;

    public float OffMeshLinkGenerator_RunPassOverMaxFallHeight;

    public float OffMeshLinkGenerator_RunPassOverMaxHeightDifference;

    public float OffMeshLinkGenerator_RunPassOverMaxFacingAngle;

    public float OffMeshLinkGenerator_RunPassOverMaxSideOffset;

    public bool OffMeshLinkGenerator_JumpDownEnabled;

    public float OffMeshLinkGenerator_JumpMaxObstacleHeight;

    public float OffMeshLinkGenerator_JumpDownMinFallAngle;

    public float OffMeshLinkGenerator_JumpDownMinHeight;

    public float OffMeshLinkGenerator_JumpDownMaxHeight;

    public float NavMeshEditor_StatsAutoRefreshPeriod;

    public bool NavMeshEditor_StatsAutoRefresh;

    public int NavMeshEditor_MaxEditableLinks;

    /// <summary>
    /// A scene reference rather than a value; it stays null until assigned.
    /// </summary>
    public Transform NavMeshEditor_LinkParent;

    public int GizmoHelper_MaxDetailDisplay;

    public float GizmoHelper_BadLinkThreshold;

    public float GizmoHelper_GoodLinkThreshold;

    public float GizmoHelper_DisplayDistance;
}
