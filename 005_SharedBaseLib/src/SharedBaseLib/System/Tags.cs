/*
 * Holds GameObject tag names as string constants. Each value must match a tag defined in the Unity
 * project's tag settings, since Unity finds tags by exact string.
 */
namespace SharedBaseLib.System
{
    public static class Tags
    {
        public const string TagPlayer = "Player";
        public const string TagMatchTarget = "MatchTarget";
        public const string TagTransformTarget = "TransformTarget";
        public const string TagWalkable = "Walkable";
        public const string TagGatherPositionsRoot = "GatherPositionsRoot";
        public const string TagClimbMarker = "ClimbMarker";
        public const string TagPatrolRoot = "PatrolRoot";
        public const string TagInteractable = "Interactable";
        public const string TagEnemy = "Enemy";
        public const string TagGameOptions = "GameOptions";
        public const string TagWeapon = "Weapon";
        public const string TagCameraVolumes = "CameraVolumes";
        public const string TagInputPlayerCamRoot = "InputPlayerCamRoot";
        public const string TagMain = "Main";
        public const string TagUiIconCamera = "UiIconCamera";
        public const string TagUISharedRoot = "UISharedRoot";
        public const string TagUIDownloadRoot = "UIDownloadRoot";
        public const string TagNavMeshExtras = "NavMesh_Extras";

        /// <summary>
        /// Empty: const values are compiled into their callers and need no runtime setup, so Main's
        /// call here does nothing.
        /// </summary>
        public static void Init()
        {

        }
    }
}
