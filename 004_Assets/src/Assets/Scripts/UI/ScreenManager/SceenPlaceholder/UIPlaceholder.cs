/*
 * Keeps a 3D object lined up with a UI placeholder on screen. Each frame it maps the placeholder's
 * position through the UI camera and the chosen main camera, then moves this object there. Setup
 * is retried every frame until both cameras exist. For the Assassin type, the floor mesh also
 * moves by the same offset the object has made since Awake.
 */
namespace Assets.Scripts.UI.ScreenManager.SceenPlaceholder
{
    using SolraDor.Utils;
    using Assets.Scripts.UI.EnvironmentBridge;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    /// <summary>
    /// This class is used to provide the alignment of the NGUI world and 
    /// the 3d world of the camera.
    /// </summary>
    [AddComponentMenu("UI/Placeholder")]
	public class UIPlaceholder : MonoBehaviour 
	{
        [SerializeField]
        private UIPlaceholders.EPlaceholderType m_type;
        [SerializeField]
        private GameObject m_placeHolder;

        private Camera m_uiCamera;
        private Camera m_mainCamera;
        private Transform m_floorIsland;
        /// <summary>
        /// World position captured in Awake, before any alignment; floor movement is measured from
        /// it.
        /// </summary>
        private Vector3 m_assassinStartPosition;
        public bool IsIsInitialized { get; private set; }
        public UIPlaceholders.EPlaceholderType PlaceholderType { get { return m_type; } }

        private void Init()
        {
            // Once both cameras are found, later calls do nothing, so the cameras and floor are
            // not looked up again.
            if (IsIsInitialized)
                return;

            m_uiCamera = Singleton<UIScreenManager>.Instance.SceneData.MainUICamera;

            CameraMenuManager cameraMenuManager = BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager;
            m_mainCamera = m_type == UIPlaceholders.EPlaceholderType.AssassinPreview
                                ? cameraMenuManager.AssassinCamera
                                : cameraMenuManager.Camera;

            // Stays false while either camera is missing, so Update keeps calling Init until the
            // services exist.
            IsIsInitialized = m_uiCamera != null && m_mainCamera != null;

            if (m_type == UIPlaceholders.EPlaceholderType.Assassin)
            {
                // Fetched only for Assassin, which is the only type that uses it in Update.
                m_floorIsland = BehaviourSingleton<EnvironmentBridgeMain>.Instance.FloorMesh;
            }
        }

        private void Awake()
        {
            m_assassinStartPosition = transform.position;
            Init();
        }

        private void OnDestroy()
        {
            IsIsInitialized = false;
            m_uiCamera = null;
            m_mainCamera = null;
        }

        private void Update()
        {
            //check if the services are ready. If so, initialize!
            Init();
            if (m_uiCamera == null || m_mainCamera == null)
                return;

            // Maps the placeholder's position as seen by the UI camera to the matching point for
            // the main camera. The null argument returns a world position rather than one relative
            // to a transform.
            Vector3 positionWorldView =
                NGUIMath.WorldToLocalPoint(m_placeHolder.transform.position, m_uiCamera, m_mainCamera, null);

            transform.position = positionWorldView;

            // The floor moves only while this object has a child. Example: start (0,0,5) and
            // current (0.5,0,5) put the floor at (0.5,0,0), since the offset is added to the
            // origin.
            if (m_type == UIPlaceholders.EPlaceholderType.Assassin && transform.childCount > 0)
            {
                Vector3 floorMovement = transform.position - m_assassinStartPosition;
                m_floorIsland.transform.position = Vector3.zero + floorMovement;
            }
        }
	}
}
