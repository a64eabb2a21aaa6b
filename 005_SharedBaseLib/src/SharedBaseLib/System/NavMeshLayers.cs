/*
 * Resolves named NavMesh areas to area indices and single-bit masks, and merges those masks into
 * walkable and parkour presets. All of it happens in static readonly initializers when the type
 * initializes, in textual order. Names come first, then indices from NavMesh.GetAreaFromName, then
 * masks, then presets, each stage reading fields declared above it. Init has an empty body, so
 * none of these values depend on it.
 */
using UnityEngine;

namespace SharedBaseLib.System
{
    public static class NavMeshLayers
    {
        /// <summary>
        /// Each string must exactly match a NavMesh area name configured in the project, including
        /// the space in "Not Walkable", since areas are looked up by name.
        /// </summary>
        public const string NotWalkableLayerName = "Not Walkable";
        public const string GroundSurfaceLayerName = "GroundSurface";
        public const string RoofSurfaceLayerName = "RoofSurface";
        public const string JumpHorizontalLayerName = "JumpHorizontal";
        public const string JumpDownLayerName = "JumpDown";
        public const string ClimbLayerName = "Climb";
        public const string ClimbUpLadderLayerName = "ClimbUpLadder";
        public const string ClimbDownLadderLayerName = "ClimbDownLadder";
        public const string RunPassOverLayerName = "RunPassOver";
        public const string RunPassOverDownLayerName = "RunPassOverDown";
        public const string BalanceLayerName = "Balance";
        public const string PropSurfaceLayerName = "PropSurface";
        public const string ParkourSequenceLayerName = "ParkourSequence";
        public const string JumpHorizontalToWallLayerName = "JumpHorizontalToWall";


        /// <summary>
        /// GetAreaFromName returns -1 for a name the project does not define, so a missing area
        /// shows up here as -1.
        /// </summary>
        public static readonly int NotWalkableLayer = UnityEngine.NavMesh.GetAreaFromName(NotWalkableLayerName);
        public static readonly int GroundSurfaceLayer = UnityEngine.NavMesh.GetAreaFromName(GroundSurfaceLayerName);
        public static readonly int RoofSurfaceLayer = UnityEngine.NavMesh.GetAreaFromName(RoofSurfaceLayerName);
        public static readonly int JumpHorizontalLayer = UnityEngine.NavMesh.GetAreaFromName(JumpHorizontalLayerName);
        public static readonly int JumpDownLayer = UnityEngine.NavMesh.GetAreaFromName(JumpDownLayerName);
        public static readonly int ClimbLayer = UnityEngine.NavMesh.GetAreaFromName(ClimbLayerName);
        public static readonly int ClimbUpLadderLayer = UnityEngine.NavMesh.GetAreaFromName(ClimbUpLadderLayerName);
        public static readonly int ClimbDownLadderLayer = UnityEngine.NavMesh.GetAreaFromName(ClimbDownLadderLayerName);
        public static readonly int RunPassOverLayer = UnityEngine.NavMesh.GetAreaFromName(RunPassOverLayerName);
        public static readonly int RunPassOverDownLayer = UnityEngine.NavMesh.GetAreaFromName(RunPassOverDownLayerName);
        public static readonly int BalanceLayer = UnityEngine.NavMesh.GetAreaFromName(BalanceLayerName);
        public static readonly int PropSurfaceLayer = UnityEngine.NavMesh.GetAreaFromName(PropSurfaceLayerName);
        public static readonly int ParkourSequenceLayer = UnityEngine.NavMesh.GetAreaFromName(ParkourSequenceLayerName);
        public static readonly int JumpHorizontalToWallLayer = UnityEngine.NavMesh.GetAreaFromName(JumpHorizontalToWallLayerName);


        /// <summary>
        /// Each mask is one bit at the area's index; for example, area 3 gives 1 &lt;&lt; 3 = 8. C#
        /// masks an int shift count to its low 5 bits, so an index of -1 gives 1 &lt;&lt; 31, the
        /// sign bit. These lines must stay below the area fields: moved above them, they would
        /// shift a still-zero field and all yield 1.
        /// </summary>
        public static readonly int NotWalkableLayerMask = 1 << NotWalkableLayer;
        public static readonly int GroundSurfaceLayerMask = 1 << GroundSurfaceLayer;
        public static readonly int RoofSurfaceLayerMask = 1 << RoofSurfaceLayer;
        public static readonly int JumpHorizontalLayerMask = 1 << JumpHorizontalLayer;
        public static readonly int JumpDownLayerMask = 1 << JumpDownLayer;
        public static readonly int ClimbLayerMask = 1 << ClimbLayer;
        public static readonly int ClimbUpLadderLayerMask = 1 << ClimbUpLadderLayer;
        public static readonly int ClimbDownLadderLayerMask = 1 << ClimbDownLadderLayer;
        public static readonly int RunPassOverLayerMask = 1 << RunPassOverLayer;
        public static readonly int RunPassOverDownLayerMask = 1 << RunPassOverDownLayer;
        public static readonly int BalanceLayerMask = 1 << BalanceLayer;
        public static readonly int PropSurfaceLayerMask = 1 << PropSurfaceLayer;
        public static readonly int ParkourSequenceLayerMask = 1 << ParkourSequenceLayer;
        public static readonly int JumpHorizontalToWallLayerMask = 1 << JumpHorizontalToWallLayer;

        /// <summary>
        /// Plain surfaces only. With, say, Ground = 3, Roof = 4 and Prop = 5, this is 8 | 16 | 32 =
        /// 56.
        /// </summary>
        public static readonly int WalkableLayerMaskPreset = GroundSurfaceLayerMask
                                                            | RoofSurfaceLayerMask
                                                            | PropSurfaceLayerMask;

        /// <summary>
        /// The walkable surfaces plus every movement area except JumpHorizontalToWall. Not Walkable
        /// is also left out.
        /// </summary>
        public static readonly int FullParcourMaskPreset = GroundSurfaceLayerMask
                                                            | RoofSurfaceLayerMask
                                                            | PropSurfaceLayerMask
                                                            | JumpHorizontalLayerMask
                                                            | JumpDownLayerMask
                                                            | ClimbLayerMask
                                                            | ClimbUpLadderLayerMask
                                                            | ClimbDownLadderLayerMask
                                                            | RunPassOverLayerMask
                                                            | RunPassOverDownLayerMask
                                                            | BalanceLayerMask
                                                            | ParkourSequenceLayerMask;


        /// <summary>
        /// The walkable surfaces plus ladder climbing up and down, without the jump, climb,
        /// run-over, balance or parkour-sequence areas.
        /// </summary>
        public static readonly int NoParcourMaskPreset =    GroundSurfaceLayerMask
                                                            | RoofSurfaceLayerMask
                                                            | PropSurfaceLayerMask
                                                            | ClimbUpLadderLayerMask
                                                            | ClimbDownLadderLayerMask;

        /// <summary>
        /// Empty; Main calls it, but every value in this class comes from the field initializers
        /// above.
        /// </summary>
        public static void Init()
        {

        }
    }
}
